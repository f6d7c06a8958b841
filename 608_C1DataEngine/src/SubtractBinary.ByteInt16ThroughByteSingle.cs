using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Computes col1 minus col2 row by row when the first column holds bytes. Each overload fixes
    /// the element types of the second column and of the result. All overloads follow one pattern:
    /// read the markers once, visit rows 0 to count-1 in order, and stop as soon as _cancelled is
    /// seen.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    internal partial class SubtractBinary : BinaryOperation
    {
        // column_IO, column_Short
        internal override void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            // Result sbyte. byte minus short is computed in int, giving a range of -32767 to
            // 33023. The cast then keeps only the low 8 bits, unless the build enables overflow
            // checking. Example: 0 - 300 = -300, whose low byte is 212, so -44 is stored. When
            // _allowNull is false no cell is compared with any marker, so a cell that happens to
            // hold a marker value is subtracted like any other.
            if (this._allowNull)
            {
                // AllowNull and the markers are read once per call, not once per row. A change
                // made to them while the loop runs is not seen.
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                // The 0 fallback is never compared with a cell. When the column does not allow
                // nulls, the && in the row test short-circuits first, so a real 0 in col1 is not
                // taken as missing.
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = col2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                // Each marker is read through the accessor that matches its array's element type.
                // Index 0 of _columns pairs with col1, index 1 with col2, and _resultColumn with
                // res. Pairing them differently would test each array against the wrong marker.
                sbyte resNull = this._resultColumn.NullValue.sbyteValue;
                // The cancel flag is checked before every row, including the first. Once it is
                // set, rows not yet reached keep whatever res already held, and the method returns
                // normally with no sign of the early stop. A count of zero or less writes nothing.
                // res, col1 and col2 must each hold at least count elements, or indexing throws
                // IndexOutOfRangeException partway through. Elements at count and beyond are never
                // touched.
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    // A row is missing if either input is missing. Only columns that allow nulls
                    // are tested, and when col1 matches, col2 is not examined.
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        // The result marker is written as-is and the subtraction is skipped, so an
                        // input marker never takes part in the arithmetic.
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                // This loop has no per-row marker tests. Its arithmetic must stay identical to the
                // null-aware branch above, or results will depend on whether nulls are allowed.
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result byte. The int difference keeps its low 8 bits. Example: 10 - 20 = -10 is stored
        /// as 246, and 255 - (-1) = 256 is stored as 0.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = col2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                byte resNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result char. The int difference keeps its low 16 bits as a UTF-16 code unit. Example: 10
        /// - 20 = -10 is stored as code unit 65526.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = col2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                char resNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result double. The int difference is at most 33023 in magnitude and converts exactly.
        /// Example: 5 - 300 = -295.0.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = col2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                double resNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result float. Every difference here lies well within ±2^24, so the int-to-float
        /// conversion is exact. Example: 255 - (-32768) = 33023.0f.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = col2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                float resNull = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result decimal. The int difference converts exactly. Example: 0 - 32767 = -32767m.
        /// </summary>
        internal override void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                short nullValue2 = col2AllowNull ? this._columns[1].NullValue.shortValue : (short)0;
                decimal resNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }


        // column_IO, column_SB
        internal override void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            // Sbyte second column, result long. byte minus sbyte is an int from -127 to 383 and
            // widens exactly. Example: 255 - (-128) = 383.
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                long resNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result int. The difference, -127 to 383, is stored without conversion.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                int resNull = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result short. The range -127 to 383 always fits, so the cast never changes the value.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                short resNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result sbyte. Differences above 127 wrap. Example: 200 - (-10) = 210 is stored as -46.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte resNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result byte. Negative differences and those above 255 wrap. Example: 3 - 5 = -2 is
        /// stored as 254, and 200 - (-100) = 300 is stored as 44.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result char. Negative differences wrap to the top of the range. Example: 0 - 1 = -1 is
        /// stored as code unit 65535.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                char resNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result double. Every difference from -127 to 383 converts exactly.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                double resNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result float. Every difference from -127 to 383 converts exactly.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                float resNull = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result decimal. Every difference from -127 to 383 converts exactly.
        /// </summary>
        internal override void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                sbyte nullValue2 = col2AllowNull ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal resNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }


        // column_IO, column_IO
        internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
            // Both columns byte, result long. The bytes are promoted to int before subtracting, so
            // the difference spans -255 to 255 instead of wrapping within byte. Example: 0 - 255 =
            // -255.
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                byte nullValue2 = col2AllowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                long resNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result int. The difference, -255 to 255, is stored without conversion.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                byte nullValue2 = col2AllowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                int resNull = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result short. The range -255 to 255 always fits.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                byte nullValue2 = col2AllowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                short resNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result sbyte. Values outside -128 to 127 wrap. Example: 0 - 255 = -255 is stored as 1,
        /// and 200 - 0 = 200 is stored as -56.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                byte nullValue2 = col2AllowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                sbyte resNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result byte. The stored value is the difference modulo 256. Example: 3 - 5 = -2 is
        /// stored as 254.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                byte nullValue2 = col2AllowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                byte resNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result char. Negative differences wrap. Example: 3 - 5 = -2 is stored as code unit
        /// 65534.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                byte nullValue2 = col2AllowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                char resNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result double. Every difference from -255 to 255 converts exactly.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                byte nullValue2 = col2AllowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                double resNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result float. Every difference from -255 to 255 converts exactly.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                byte nullValue2 = col2AllowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                float resNull = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result decimal. Every difference from -255 to 255 converts exactly.
        /// </summary>
        internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                byte nullValue2 = col2AllowNull ? this._columns[1].NullValue.byteValue : (byte)0;
                decimal resNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        // column_IO, column_Char
        internal override void Op(byte[] col1, char[] col2, long[] res, int count)
        {
            // Char second column, result long. The char is promoted to its code unit, 0 to 65535,
            // so the difference runs from -65535 to 255. Example: 10 - 'A' (65) = -55.
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                char nullValue2 = col2AllowNull ? this._columns[1].NullValue.charValue : (char)0;
                long resNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result int. The difference, -65535 to 255, is stored without conversion.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                char nullValue2 = col2AllowNull ? this._columns[1].NullValue.charValue : (char)0;
                int resNull = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result short. Differences below -32768 wrap. Example: 0 - 40000 = -40000 is stored as
        /// 25536.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                char nullValue2 = col2AllowNull ? this._columns[1].NullValue.charValue : (char)0;
                short resNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result sbyte. Example: 10 - 65 = -55 fits unchanged, while 0 - 200 = -200 is stored as
        /// 56.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                char nullValue2 = col2AllowNull ? this._columns[1].NullValue.charValue : (char)0;
                sbyte resNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result byte. Example: 10 - 65 = -55 is stored as 201.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                char nullValue2 = col2AllowNull ? this._columns[1].NullValue.charValue : (char)0;
                byte resNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result char. The stored code unit is the difference modulo 65536. Example: 10 - 65 = -55
        /// is stored as 65481.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                char nullValue2 = col2AllowNull ? this._columns[1].NullValue.charValue : (char)0;
                char resNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result double. Every difference from -65535 to 255 converts exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                char nullValue2 = col2AllowNull ? this._columns[1].NullValue.charValue : (char)0;
                double resNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result float. Magnitudes up to 65535 are below 2^24, so the conversion is exact.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                char nullValue2 = col2AllowNull ? this._columns[1].NullValue.charValue : (char)0;
                float resNull = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Result decimal. Every difference from -65535 to 255 converts exactly.
        /// </summary>
        internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                char nullValue2 = col2AllowNull ? this._columns[1].NullValue.charValue : (char)0;
                decimal resNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }

        // column_IO, column_Double
        internal override void Op(byte[] col1, double[] col2, long[] res, int count)
        {
            // Double second column, result long. The byte is promoted to double, so the
            // subtraction is done in double. A NaN or infinite cell in col2 gives a NaN or
            // infinite difference. The cast truncates toward zero: 5 - 2.7 = 2.3 is stored as 2,
            // and 0 - 2.7 = -2.7 is stored as -2. In an unchecked context a NaN, infinite or
            // out-of-range difference gives an unspecified long. With overflow checking enabled it
            // throws OverflowException instead.
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                // The marker is matched with double equality. A NaN cell never equals any marker,
                // including a NaN one, so it goes on to the subtraction. A -0.0 cell matches a 0.0
                // marker.
                double nullValue2 = col2AllowNull ? this._columns[1].NullValue.doubleValue : (double)0;
                long resNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result int. Truncates toward zero, as in the long overload. A NaN, infinite or
        /// out-of-range difference gives an unspecified int unless overflow checking is on.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = col2AllowNull ? this._columns[1].NullValue.doubleValue : (double)0;
                int resNull = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result short. Truncates toward zero: 100 - 0.5 = 99.5 is stored as 99. A NaN, infinite
        /// or out-of-range difference gives an unspecified short unless overflow checking is on.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = col2AllowNull ? this._columns[1].NullValue.doubleValue : (double)0;
                short resNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (short)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result sbyte. Truncates toward zero: 0 - 3.9 = -3.9 is stored as -3. Differences outside
        /// -128 to 127 give an unspecified value unless overflow checking is on.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = col2AllowNull ? this._columns[1].NullValue.doubleValue : (double)0;
                sbyte resNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result byte. Truncates toward zero: 1 - 1.5 = -0.5 is stored as 0. Differences at or
        /// below -1, or above 255, give an unspecified value unless overflow checking is on.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = col2AllowNull ? this._columns[1].NullValue.doubleValue : (double)0;
                byte resNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result char. Truncates toward zero to a code unit. Differences outside 0 to 65535 give
        /// an unspecified value unless overflow checking is on.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = col2AllowNull ? this._columns[1].NullValue.doubleValue : (double)0;
                char resNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result double. The difference is already a double. NaN and infinity pass through
        /// unchanged.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = col2AllowNull ? this._columns[1].NullValue.doubleValue : (double)0;
                double resNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result float. The narrowing rounds to the nearest float, so 1 - 0.1 is stored as the
        /// float closest to 0.9. Magnitudes beyond float's range become infinity rather than
        /// throwing.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = col2AllowNull ? this._columns[1].NullValue.doubleValue : (double)0;
                float resNull = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Result decimal. The explicit conversion from double throws OverflowException when the
        /// difference is NaN, infinite or outside decimal's range, whatever the checked setting.
        /// The throw ends the loop partway: rows before the failing one are already written, and
        /// the rest keep their earlier contents.
        /// </summary>
        internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                double nullValue2 = col2AllowNull ? this._columns[1].NullValue.doubleValue : (double)0;
                decimal resNull = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }

        // column_IO, column_Float
        internal override void Op(byte[] col1, float[] col2, long[] res, int count)
        {
            // Float second column, result long. The byte is promoted to float and subtracted in
            // float, then truncated toward zero: 3 - 0.5 = 2.5 is stored as 2. A NaN, infinite or
            // out-of-range difference gives an unspecified long unless overflow checking is on.
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;
                byte nullValue1 = col1AllowNull ? this._columns[0].NullValue.byteValue : (byte)0;
                // The marker is matched with float equality. A NaN cell never equals any marker,
                // including a NaN one, so it goes on to the subtraction.
                float nullValue2 = col2AllowNull ? this._columns[1].NullValue.floatValue : (float)0;
                long resNull = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    if ((col1AllowNull && nullValue1 == col1[i]) || (col2AllowNull && nullValue2 == col2[i]))
                    {
                        res[i] = resNull;
                        continue;
                    }
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._cancelled; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }

    }
}
