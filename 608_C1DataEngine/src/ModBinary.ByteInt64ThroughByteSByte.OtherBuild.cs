/*
 * Computes the row-by-row remainder of a byte column divided by a long, int, short or sbyte
 * column, and stores each result in an array whose element type the overload fixes. Every overload
 * has the same shape. When the operation allows nulls, it reads the null sentinels of both
 * arguments and of the result once, and then for each row either writes the result sentinel (if
 * either input matches its own sentinel) or divides. Otherwise it divides every row without
 * checks. Each row first polls isInterruptted, so an interruption leaves the rows from that index
 * on unwritten, and the Combine overloads repeat the Process body unchanged.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Remainder operation over two argument columns: col1 and _args[0] are the dividend, col2 and
    /// _args[1] the divisor, and _result supplies the value written for null rows. The dividend is
    /// a byte (0..255), and C# gives a remainder the sign of its dividend. So every remainder here
    /// lies in 0..255 whatever the divisor's sign: 200 % -7 is 4. This also rules out the MinValue
    /// % -1 overflow case.
    /// </summary>
    internal class ModBinary : BinaryArrayOperation
    {
        /// <summary>
        /// Long divisor, sbyte result. The byte is widened to long for the division, so a 0 in col2
        /// throws DivideByZeroException unless the null check diverts that row first. Remainders of
        /// 128..255 do not fit sbyte and wrap in an unchecked context: 200 % 300 is 200, stored as
        /// -56.
        /// </summary>
        internal override void Process(byte[] col1, long[] col2, sbyte[] res, int count)
        {
            // _allowNull picks the sentinel-aware loop; when it is false, no row is compared
            // against any sentinel.
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                // Each argument has its own flag, so one column can carry a sentinel while the
                // other does not; each comparison below is gated by its own flag.
                bool allowNull2 = _args[1].AllowNull;
                // With no sentinel, the 0 placeholder is never compared because the flag
                // short-circuits the test, so a genuine 0 in col1 is still divided normally.
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                // Same placeholder rule for the divisor: with allowNull2 false, a 0 in col2
                // reaches the division and throws.
                long nullValue2 = allowNull2 ? _args[1].NullValue.Int64Value : 0;
                // Read once before the loop, so every null row receives the same output value and
                // NullValue is not looked up per row.
                sbyte nullOut = _result.NullValue.SByteValue;

                // count, not the array lengths, bounds the loop; col1, col2 and res must each hold
                // at least count items or indexing throws, and a count of 0 or less writes
                // nothing.
                for (int i = 0; i < count; i++)
                {
                    // Polled before each row; returning here leaves res[i] through res[count-1]
                    // holding whatever they held before the call.
                    if (isInterruptted) return;

                    // Either input matching its sentinel makes the row null. The test runs before
                    // the division, so a divisor equal to its column's sentinel is never used.
                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        // The result column's own sentinel marks the row as null; the input
                        // sentinels are not copied through.
                        res[i] = nullOut;
                        // Skipping the division matters when the divisor's sentinel is 0, since
                        // dividing would throw.
                        continue;
                    }
                    // byte % long is evaluated as long; the sbyte cast keeps the low 8 bits, e.g.
                    // 130 % 1000 = 130 becomes -126.
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    // Same arithmetic as the null-aware branch, but with no row diverted, so any 0
                    // divisor throws here.
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Long divisor, byte result. A remainder never exceeds its dividend, so it always fits
        /// 0..255 and the cast loses nothing: 255 % -10 = 5, and 17 % 1000 = 17.
        /// </summary>
        internal override void Process(byte[] col1, long[] col2, byte[] res, int count)
        {
            // When false, only the plain loop below runs and the sentinels are never read.
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                long nullValue2 = allowNull2 ? _args[1].NullValue.Int64Value : 0;
                // nullOut has the result array's element type, so the accessor used on
                // _result.NullValue has to match res.
                byte nullOut = _result.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    // The byte comparison is exact, so only a dividend equal to nullValue1 is
                    // treated as null; nearby values are divided normally.
                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The cast is needed only because the long arithmetic produces a long; the
                    // value is already in byte range.
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    // An interruption in this loop likewise leaves the remaining rows untouched.
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Long divisor, char result. The remainder 0..255 becomes the UTF-16 code unit of the same
        /// number, so 65 % 100 = 65 is stored as 'A'.
        /// </summary>
        internal override void Process(byte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                long nullValue2 = allowNull2 ? _args[1].NullValue.Int64Value : 0;
                // CharValue supplies the char written for null rows; it is compared with nothing,
                // only copied.
                char nullOut = _result.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    // A null row is decided only by the inputs; a computed character equal to
                    // nullOut is still written as computed.
                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The explicit cast is required because long does not convert implicitly to
                    // char.
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Long divisor, double result. The remainder is computed in long integer arithmetic and
        /// converted to double only afterwards. A 0 divisor therefore throws DivideByZeroException
        /// instead of yielding NaN, as a floating remainder would.
        /// </summary>
        internal override void Process(byte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                long nullValue2 = allowNull2 ? _args[1].NullValue.Int64Value : 0;
                // DoubleValue supplies the value for null rows; it is assigned, never compared, so
                // a NaN sentinel works here as well.
                double nullOut = _result.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // Implicit long-to-double conversion of a whole number, e.g. 7 % 2 stores 1.0;
                    // no fractional remainder can occur.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Long divisor, float result. The arithmetic matches the double overload, and every
        /// integer 0..255 is exactly representable in single precision.
        /// </summary>
        internal override void Process(byte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                long nullValue2 = allowNull2 ? _args[1].NullValue.Int64Value : 0;
                // SingleValue is read because the result array is float.
                float nullOut = _result.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The long remainder converts implicitly to float with no rounding, since it
                    // never exceeds 255.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Long divisor, decimal result. The integer remainder converts implicitly to decimal, so a
        /// 0 divisor throws from the long division, not from decimal arithmetic.
        /// </summary>
        internal override void Process(byte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                long nullValue2 = allowNull2 ? _args[1].NullValue.Int64Value : 0;
                decimal nullOut = _result.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // 9 % 4 stores 1m; decimal keeps no extra scale from this conversion.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Int divisor, long result. The byte and the int are both promoted to int, so the
        /// remainder is an int widened to long without loss. Because the dividend is never
        /// negative, 9 % int.MinValue is simply 9.
        /// </summary>
        internal override void Process(byte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                // The divisor sentinel comes from Int32Value to match col2's element type, and it
                // is compared by exact int equality.
                int nullValue2 = allowNull2 ? _args[1].NullValue.Int32Value : 0;
                long nullOut = _result.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The int remainder widens implicitly to long; no cast is needed in this
                    // direction.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Int divisor, int result: the int remainder is stored directly, with no conversion at
        /// all.
        /// </summary>
        internal override void Process(byte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                int nullValue2 = allowNull2 ? _args[1].NullValue.Int32Value : 0;
                // Int32Value gives the result sentinel in the same type that res holds.
                int nullOut = _result.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // With a negative divisor, the sign still follows the dividend: 50 % -8 = 2.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Int divisor, short result. The cast from int to short is lossless here because the
        /// remainder is at most 255.
        /// </summary>
        internal override void Process(byte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                int nullValue2 = allowNull2 ? _args[1].NullValue.Int32Value : 0;
                short nullOut = _result.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The explicit cast is needed because the int remainder does not convert
                    // implicitly to short.
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Int divisor, sbyte result. As with the long divisor, remainders above 127 wrap in an
        /// unchecked context: 250 % 251 = 250 is stored as -6.
        /// </summary>
        internal override void Process(byte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                int nullValue2 = allowNull2 ? _args[1].NullValue.Int32Value : 0;
                sbyte nullOut = _result.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The int remainder is narrowed to its low 8 bits; 0..127 pass through
                    // unchanged.
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Int divisor, byte result. The remainder already lies in 0..255, so narrowing back to
        /// byte keeps the exact value.
        /// </summary>
        internal override void Process(byte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                int nullValue2 = allowNull2 ? _args[1].NullValue.Int32Value : 0;
                byte nullOut = _result.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // For example, 255 % 16 = 15 is stored as 15.
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Int divisor, char result: each remainder becomes the code unit U+0000..U+00FF with the
        /// same number.
        /// </summary>
        internal override void Process(byte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                int nullValue2 = allowNull2 ? _args[1].NullValue.Int32Value : 0;
                char nullOut = _result.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The explicit cast is required because int does not convert implicitly to
                    // char.
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Int divisor, double result. The division is integer arithmetic, so a 0 divisor throws
        /// even though the destination is floating point.
        /// </summary>
        internal override void Process(byte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                int nullValue2 = allowNull2 ? _args[1].NullValue.Int32Value : 0;
                double nullOut = _result.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // Implicit int-to-double conversion; 10 % 3 stores 1.0.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Int divisor, float result. The remainder 0..255 converts to float exactly.
        /// </summary>
        internal override void Process(byte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                int nullValue2 = allowNull2 ? _args[1].NullValue.Int32Value : 0;
                float nullOut = _result.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The implicit int-to-float conversion cannot round at this magnitude.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Int divisor, decimal result. The int remainder converts implicitly to decimal; a 0
        /// divisor has already thrown by then.
        /// </summary>
        internal override void Process(byte[] col1, int[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                int nullValue2 = allowNull2 ? _args[1].NullValue.Int32Value : 0;
                decimal nullOut = _result.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // 100 % 7 = 2 is stored as 2m.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Short divisor, long result. The byte and the short are both promoted to int before %, so
        /// int arithmetic runs and its result widens to long.
        /// </summary>
        internal override void Process(byte[] col1, short[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                // The divisor sentinel is read as Int16Value to match col2's element type; when
                // that flag is false, the (short)0 placeholder is never compared.
                short nullValue2 = allowNull2 ? _args[1].NullValue.Int16Value : (short)0;
                long nullOut = _result.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // For example, 200 % -30 = 20, which is stored as 20L.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Short divisor, int result: the promoted int remainder is stored without conversion.
        /// </summary>
        internal override void Process(byte[] col1, short[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                short nullValue2 = allowNull2 ? _args[1].NullValue.Int16Value : (short)0;
                int nullOut = _result.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // A divisor larger than the dividend returns the dividend: 45 % 300 = 45.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Short divisor, short result. The remainder is narrowed back to short, which is lossless
        /// because it is at most 255.
        /// </summary>
        internal override void Process(byte[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                short nullValue2 = allowNull2 ? _args[1].NullValue.Int16Value : (short)0;
                short nullOut = _result.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The cast is needed because the short operands were promoted to int for the
                    // %.
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Short divisor, sbyte result. Remainders of 128..255 wrap in an unchecked context, e.g.
        /// 129 % 1000 = 129 is stored as -127.
        /// </summary>
        internal override void Process(byte[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                short nullValue2 = allowNull2 ? _args[1].NullValue.Int16Value : (short)0;
                sbyte nullOut = _result.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The low 8 bits of the int remainder are kept; 0..127 are unchanged.
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Short divisor, byte result. The cast back to byte cannot lose information because the
        /// remainder never exceeds the byte dividend.
        /// </summary>
        internal override void Process(byte[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                short nullValue2 = allowNull2 ? _args[1].NullValue.Int16Value : (short)0;
                byte nullOut = _result.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // For example, 77 % -10 = 7 is stored as 7.
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Short divisor, char result: the remainder is stored as the code unit with the same
        /// number.
        /// </summary>
        internal override void Process(byte[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                short nullValue2 = allowNull2 ? _args[1].NullValue.Int16Value : (short)0;
                char nullOut = _result.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The explicit cast is required for int to char; 48 % 100 = 48 stores '0'.
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Short divisor, double result. The integer division happens first, so a 0 divisor throws
        /// DivideByZeroException rather than producing NaN.
        /// </summary>
        internal override void Process(byte[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                short nullValue2 = allowNull2 ? _args[1].NullValue.Int16Value : (short)0;
                double nullOut = _result.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // Implicit int-to-double conversion of a whole number in 0..255.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Short divisor, float result. The conversion is exact for every possible remainder.
        /// </summary>
        internal override void Process(byte[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                short nullValue2 = allowNull2 ? _args[1].NullValue.Int16Value : (short)0;
                float nullOut = _result.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // For example, 250 % 100 = 50 stores 50f.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Short divisor, decimal result: the int remainder converts implicitly to decimal.
        /// </summary>
        internal override void Process(byte[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                short nullValue2 = allowNull2 ? _args[1].NullValue.Int16Value : (short)0;
                decimal nullOut = _result.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // For example, 19 % 4 = 3 stores 3m.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Sbyte divisor, long result. Both operands are promoted to int, and a negative divisor
        /// does not change the sign: 100 % -3 = 1, and 200 % sbyte.MinValue = 200 % -128 = 72.
        /// </summary>
        internal override void Process(byte[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                // The sbyte sentinel and col2[i] are compared after both are promoted to int, so a
                // sentinel of -1 matches only a stored -1.
                sbyte nullValue2 = allowNull2 ? _args[1].NullValue.SByteValue : (sbyte)0;
                long nullOut = _result.NullValue.Int64Value;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The int remainder widens to long without a cast.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Sbyte divisor, int result: the promoted int remainder is stored directly.
        /// </summary>
        internal override void Process(byte[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _args[1].NullValue.SByteValue : (sbyte)0;
                int nullOut = _result.NullValue.Int32Value;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // For example, 255 % 127 = 1, the largest positive sbyte divisor.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Sbyte divisor, short result. The remainder fits short, so the narrowing cast keeps it
        /// exactly.
        /// </summary>
        internal override void Process(byte[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _args[1].NullValue.SByteValue : (sbyte)0;
                short nullOut = _result.NullValue.Int16Value;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The cast is needed because the operands were promoted to int for the %.
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (short)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Sbyte divisor, sbyte result. A remainder can exceed 127 only when the divisor's
        /// magnitude exceeds 127, which for an sbyte means -128: 200 % -128 = 72 fits, but 130 %
        /// -128 = 2 and 255 % -128 = 127 also fit. Every remainder here is therefore at most 127.
        /// </summary>
        internal override void Process(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _args[1].NullValue.SByteValue : (sbyte)0;
                sbyte nullOut = _result.NullValue.SByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // Because |col2[i]| is at most 128, the remainder is at most 127 and the sbyte
                    // cast keeps it unchanged.
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (sbyte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Combine with an sbyte divisor and a byte result. The body matches the Process overloads
        /// line for line, so the sentinel handling, the interruption poll and the divide-by-zero
        /// behavior are the same.
        /// </summary>
        internal override void Combine(byte[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _args[1].NullValue.SByteValue : (sbyte)0;
                byte nullOut = _result.NullValue.ByteValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The remainder is at most 127 here, so the byte cast keeps the value exactly.
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (byte)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Combine with an sbyte divisor and a char result. Remainders are at most 127, so only
        /// code units U+0000..U+007F can be produced.
        /// </summary>
        internal override void Combine(byte[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _args[1].NullValue.SByteValue : (sbyte)0;
                char nullOut = _result.NullValue.CharValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The explicit cast is required for int to char; 90 % 100 = 90 stores 'Z'.
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (char)(col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Combine with an sbyte divisor and a double result. The remainder comes from int
        /// arithmetic, so a 0 divisor throws before any conversion.
        /// </summary>
        internal override void Combine(byte[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _args[1].NullValue.SByteValue : (sbyte)0;
                double nullOut = _result.NullValue.DoubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // Implicit int-to-double conversion; 31 % -8 = 7 stores 7.0.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Combine with an sbyte divisor and a float result. Every remainder 0..127 converts to
        /// float exactly.
        /// </summary>
        internal override void Combine(byte[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _args[1].NullValue.SByteValue : (sbyte)0;
                float nullOut = _result.NullValue.SingleValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The implicit conversion happens after the integer %, never before it.
                    res[i] = col1[i] % col2[i];
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Combine with an sbyte divisor and a decimal result. The cast here is explicit, unlike
        /// the other decimal overloads, but int-to-decimal is exact either way: 13 % -5 = 3 stores
        /// 3m.
        /// </summary>
        internal override void Combine(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                // compute while taking into account null values
                bool allowNull1 = _args[0].AllowNull;
                bool allowNull2 = _args[1].AllowNull;
                byte nullValue1 = allowNull1 ? _args[0].NullValue.ByteValue : (byte)0;
                sbyte nullValue2 = allowNull2 ? _args[1].NullValue.SByteValue : (sbyte)0;
                decimal nullOut = _result.NullValue.DecimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;

                    if ((allowNull1 && nullValue1 == col1[i]) ||
                        (allowNull2 && nullValue2 == col2[i]))
                    {
                        res[i] = nullOut;
                        continue;
                    }
                    // The int remainder is converted only after the integer division, so a 0
                    // divisor still throws.
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
            else
            {
                // can ignore null values or no null values in the input columns
                for (int i = 0; i < count; i++)
                {
                    if (isInterruptted) return;
                    res[i] = (decimal)(col1[i] % col2[i]);
                }
            }
        }
    }
}
