/*
 * Subtracts, element by element, a second column of long, int, short or sbyte values from a first
 * column of short values, and writes each difference into res, converted to the element type of
 * res, for positions 0 to count - 1. Each kernel has two paths. When AllowsNull is set, it reads
 * the null sentinel of each argument and of the result once, from _args and _resultNull, and
 * writes the result sentinel wherever an input equals its own sentinel. Otherwise it subtracts
 * with no checks at all. Every loop polls Canceled before each element, so a cancellation leaves
 * the rest of res as it was. The subtraction runs in the C# promoted type of the two operands:
 * long when the second column is long, int otherwise. Only then is the difference cast to the
 * result type, so a narrower result keeps just its low-order bits in an unchecked context.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Generated methods for subract operator.
    /// </summary>
    internal partial class SubtractBinary : BinaryArrayOperation
    {
        /// <summary>
        /// Subtracts a long column from a short column into sbyte. The short is promoted to long,
        /// the difference is formed as a long and is then cut to its low 8 bits in an unchecked
        /// context. For example, 100 - 30 stores 70, while 200 - 0 = 200 stores -56.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, sbyte[] res, int count)
        {
            if ((AllowsNull))
            {
                // The flag of each argument is read once and kept in a local, so the loop does not
                // query _args for every row.
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                // When an argument has no nulls, its sentinel gets a placeholder of 0. The && in
                // the row test never compares such a column with that placeholder, so a real 0 is
                // not mistaken for null.
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                long arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int64Value : (long)0;
                // The result sentinel is read through the accessor for sbyte and reused for every
                // null row.
                sbyte resultIfNull = _resultNull.NullValue.SByteValue;
                // The loop ends early once Canceled becomes true, and entries from that index to
                // count - 1 keep their earlier contents. A count of zero or less writes nothing,
                // and each array must hold at least count elements.
                for (int i = 0; i < count && !Canceled; i++)
                {
                    // A row is null if either operand equals its sentinel. For example, with
                    // arg1Null = -1, a col1[i] of -1 yields resultIfNull whatever col2[i] holds.
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        // The continue skips the subtraction, so a null row never reaches the
                        // narrowing cast below.
                        continue;
                    }
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
            else
            {
                // This path is taken when the operation reports no nulls. It does no sentinel
                // reads and no comparisons, only the same cast difference as the other path.
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a long column from a short column into byte. The long difference keeps its low
        /// 8 bits in an unchecked context, so 5 - 10 = -5 stores 251, and 40 - 8 stores 32.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, byte[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                long arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int64Value : (long)0;
                // The result sentinel comes from AsByte so that it matches the byte output array.
                byte resultIfNull = _resultNull.NullValue.AsByte;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    // A negative or over-255 difference wraps here and is not flagged as null,
                    // because only input sentinels decide null rows.
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
        }

        internal override void Combine(short[] col1, long[] col2, char[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                long arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int64Value : (long)0;
                // The char sentinel for null rows is read once through AsChar.
                char resultIfNull = _resultNull.NullValue.AsChar;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    // Only the low 16 bits of the long difference survive the char cast.
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a long column from a short column into double. The difference is formed
        /// exactly as a long and then converted, so 7 - 10 stores -3.0. A long beyond 2^53 in
        /// magnitude can round in that conversion.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, double[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                long arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int64Value : (long)0;
                // AsDouble supplies the double sentinel that marks null rows in res.
                double resultIfNull = _resultNull.NullValue.AsDouble;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    // Because the conversion comes after the integer subtraction, no fractional
                    // part can appear in res.
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a long column from a short column into float. The long difference is rounded
        /// to float's 24-bit significand, so 0 - 16777217 stores 16777216f with its sign, that is
        /// -16777216f.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, float[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                long arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int64Value : (long)0;
                // AsSingle supplies the float sentinel for null rows.
                float resultIfNull = _resultNull.NullValue.AsSingle;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a long column from a short column into decimal. Converting a long to decimal
        /// is exact, so -5 - 20 stores -25m with no rounding.
        /// </summary>
        internal override void Combine(short[] col1, long[] col2, decimal[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                long arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int64Value : (long)0;
                // AsDecimal supplies the decimal sentinel written for null rows.
                decimal resultIfNull = _resultNull.NullValue.AsDecimal;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an int column from a short column into long. Both operands promote to int, so
        /// the subtraction runs in int and is only then widened to long. For example, 10 - 2000000
        /// stores -1999990.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, long[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                // The second sentinel is read as Int32 to match the int column, and the comparison
                // below is done in int.
                int arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int32Value : (int)0;
                long resultIfNull = _resultNull.NullValue.Int64Value;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    // The widening cast acts on the difference already computed in int; it does
                    // not make the subtraction itself 64-bit.
                    res[i] = (long)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (long)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an int column from a short column into int. The result type equals the
        /// promoted type, so the cast changes nothing: 300 - 500 stores -200.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, int[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                int arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int32Value : (int)0;
                // Int32Value supplies the sentinel for null rows, matching the int result.
                int resultIfNull = _resultNull.NullValue.Int32Value;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an int column from a short column into short. The int difference is cut to 16
        /// bits in an unchecked context: 1000 - 70000 = -69000 stores -3464.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, short[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                int arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int32Value : (int)0;
                // The short sentinel is read once through Int16Value.
                short resultIfNull = _resultNull.NullValue.Int16Value;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an int column from a short column into sbyte. 12 - 140 = -128 fits exactly,
        /// while 0 - 129 = -129 keeps its low 8 bits and stores 127.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, sbyte[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                int arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int32Value : (int)0;
                // SByteValue supplies the sbyte sentinel for null rows.
                sbyte resultIfNull = _resultNull.NullValue.SByteValue;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an int column from a short column into byte. 250 - 4 stores 246, and 0 - 1
        /// stores 255 once truncated to 8 bits in an unchecked context.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, byte[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                int arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int32Value : (int)0;
                byte resultIfNull = _resultNull.NullValue.AsByte;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an int column from a short column into char. Only the low 16 bits of the int
        /// difference remain, so 97 - 0 stores 'a' and 65536 + 65 differences map back to 'A'.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, char[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                int arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int32Value : (int)0;
                char resultIfNull = _resultNull.NullValue.AsChar;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an int column from a short column into double. Every int is exactly
        /// representable as a double, so the stored value always equals the int difference, e.g. -4
        /// - 6 stores -10.0.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, double[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                int arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int32Value : (int)0;
                double resultIfNull = _resultNull.NullValue.AsDouble;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an int column from a short column into float. An int difference above 2^24 in
        /// magnitude rounds to the nearest float, while smaller values such as 1 - 3 = -2 are
        /// stored exactly.
        /// </summary>
        internal override void Combine(short[] col1, int[] col2, float[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                int arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int32Value : (int)0;
                float resultIfNull = _resultNull.NullValue.AsSingle;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// This overrides ProcessBlock rather than Combine, but it has the same null handling and
        /// loop. It subtracts an int column from a short column into decimal, and the
        /// int-to-decimal conversion is exact.
        /// </summary>
        internal override void ProcessBlock(short[] col1, int[] col2, decimal[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                int arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int32Value : (int)0;
                // The decimal sentinel is read once, before the loop.
                decimal resultIfNull = _resultNull.NullValue.AsDecimal;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a short column from a short column into long. The difference of two shorts
        /// lies between -65535 and 65535, so the int subtraction never overflows and widening it is
        /// exact: -32768 - 32767 stores -65535.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, long[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                // Both sentinels are read as Int16 because both columns hold short values.
                short arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int16Value : (short)0;
                long resultIfNull = _resultNull.NullValue.Int64Value;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    // The widening to long only changes the storage width, because the int
                    // difference is already exact.
                    res[i] = (long)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (long)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a short column from a short column into int. The int difference is stored
        /// unchanged, since two shorts cannot overflow an int subtraction: 5 - (-5) stores 10.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, int[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                short arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int16Value : (short)0;
                int resultIfNull = _resultNull.NullValue.Int32Value;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a short column from a short column into short. A difference outside short's
        /// range is truncated in an unchecked context, so 30000 - (-10000) = 40000 stores -25536.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, short[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                short arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int16Value : (short)0;
                // Int16Value supplies the short sentinel for null rows.
                short resultIfNull = _resultNull.NullValue.Int16Value;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    // The operands promote to int before the subtraction, so the only possible
                    // wrap happens in this cast back to short.
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a short column from a short column into sbyte. Only the low 8 bits of the int
        /// difference remain, so 300 - 44 = 256 stores 0 and 10 - 3 stores 7.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, sbyte[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                short arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int16Value : (short)0;
                sbyte resultIfNull = _resultNull.NullValue.SByteValue;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a short column from a short column into byte. Truncation to 8 bits makes 1000
        /// - 0 store 232 and -3 - 0 store 253.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, byte[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                short arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int16Value : (short)0;
                byte resultIfNull = _resultNull.NullValue.AsByte;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
        }

        internal override void ProcessBlock(short[] col1, short[] col2, char[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                short arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int16Value : (short)0;
                char resultIfNull = _resultNull.NullValue.AsChar;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a short column from a short column into double. The int difference, at most
        /// 65535 in magnitude, converts exactly.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, double[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                short arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int16Value : (short)0;
                double resultIfNull = _resultNull.NullValue.AsDouble;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a short column from a short column into float. A difference within ±65535 lies
        /// well inside float's exact integer range, so 100 - 250 stores exactly -150f.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, float[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                short arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int16Value : (short)0;
                // AsSingle supplies the float sentinel for null rows.
                float resultIfNull = _resultNull.NullValue.AsSingle;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts a short column from a short column into decimal. The int-to-decimal conversion
        /// is exact, so -1 - 1 stores -2m.
        /// </summary>
        internal override void ProcessBlock(short[] col1, short[] col2, decimal[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                short arg2Null = (arg2AllowsNull) ? _args[1].NullValue.Int16Value : (short)0;
                decimal resultIfNull = _resultNull.NullValue.AsDecimal;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an sbyte column from a short column into long. Both operands promote to int,
        /// so the difference ranges from -32768 - 127 = -32895 to 32767 - (-128) = 32895 and widens
        /// exactly.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, long[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                // The sbyte sentinel is read through SByteValue. The comparison below promotes
                // both sides to int, so a sentinel of -1 matches only an sbyte of -1.
                sbyte arg2Null = (arg2AllowsNull) ? _args[1].NullValue.SByteValue : (sbyte)0;
                long resultIfNull = _resultNull.NullValue.Int64Value;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    // Subtracting a small sbyte from a short cannot overflow int, so this widening
                    // only changes the storage width.
                    res[i] = (long)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (long)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an sbyte column from a short column into int. The difference stays within
        /// ±32895 and is stored unchanged, e.g. 20 - (-5) stores 25.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, int[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                sbyte arg2Null = (arg2AllowsNull) ? _args[1].NullValue.SByteValue : (sbyte)0;
                // Int32Value supplies the int sentinel for null rows.
                int resultIfNull = _resultNull.NullValue.Int32Value;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (int)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an sbyte column from a short column into short. A difference can just exceed
        /// short's range: 32767 - (-1) = 32768 stores -32768 in an unchecked context.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, short[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                sbyte arg2Null = (arg2AllowsNull) ? _args[1].NullValue.SByteValue : (sbyte)0;
                // Int16Value supplies the short sentinel for null rows.
                short resultIfNull = _resultNull.NullValue.Int16Value;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (short)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an sbyte column from a short column into sbyte. The int difference is cut to 8
        /// bits, so 100 - (-100) = 200 stores -56, and 50 - 8 stores 42.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                sbyte arg2Null = (arg2AllowsNull) ? _args[1].NullValue.SByteValue : (sbyte)0;
                // The result sentinel and the second input's sentinel are both read through
                // SByteValue, but from different sources, _resultNull and _args[1].
                sbyte resultIfNull = _resultNull.NullValue.SByteValue;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (sbyte)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an sbyte column from a short column into byte. Truncation to 8 bits makes -3 -
        /// 0 store 253 and 255 - (-1) = 256 store 0.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, byte[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                sbyte arg2Null = (arg2AllowsNull) ? _args[1].NullValue.SByteValue : (sbyte)0;
                byte resultIfNull = _resultNull.NullValue.AsByte;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (byte)((col1[i] - col2[i]));
                }
            }
        }

        internal override void ProcessBlock(short[] col1, sbyte[] col2, char[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                sbyte arg2Null = (arg2AllowsNull) ? _args[1].NullValue.SByteValue : (sbyte)0;
                char resultIfNull = _resultNull.NullValue.AsChar;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (char)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an sbyte column from a short column into double. A difference within ±32895
        /// converts exactly.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, double[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                sbyte arg2Null = (arg2AllowsNull) ? _args[1].NullValue.SByteValue : (sbyte)0;
                // AsDouble supplies the double sentinel for null rows.
                double resultIfNull = _resultNull.NullValue.AsDouble;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (double)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an sbyte column from a short column into float. A difference within ±32895 is
        /// exact in float, e.g. -10 - 20 stores -30f.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, float[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                sbyte arg2Null = (arg2AllowsNull) ? _args[1].NullValue.SByteValue : (sbyte)0;
                float resultIfNull = _resultNull.NullValue.AsSingle;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (float)((col1[i] - col2[i]));
                }
            }
        }

        /// <summary>
        /// Subtracts an sbyte column from a short column into decimal. The conversion is exact, so
        /// 50 - (-7) stores 57m.
        /// </summary>
        internal override void ProcessBlock(short[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if ((AllowsNull))
            {
                bool arg1AllowsNull = _args[0].AllowNull;
                bool arg2AllowsNull = _args[1].AllowNull;
                short arg1Null = (arg1AllowsNull) ? _args[0].NullValue.Int16Value : (short)0;
                sbyte arg2Null = (arg2AllowsNull) ? _args[1].NullValue.SByteValue : (sbyte)0;
                // The decimal sentinel is read once and written to every row where either input
                // matches its sentinel.
                decimal resultIfNull = _resultNull.NullValue.AsDecimal;
                for (int i = 0; i < count && !Canceled; i++)
                {
                    if ((arg1AllowsNull && arg1Null == col1[i]) ||
                        (arg2AllowsNull && arg2Null == col2[i]))
                    {
                        res[i] = resultIfNull;
                        continue;
                    }
                    // As in every kernel here, the subtraction is done in int before the
                    // conversion, so the decimal result is always a whole number.
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
            else
            {
                for (int i = 0; i < count && !Canceled; i++)
                {
                    res[i] = (decimal)((col1[i] - col2[i]));
                }
            }
        }
    }
}
