/*
 * Computes element-wise remainders of two input columns into a result column, with one Compute
 * overload for each pairing of operand and result element types: a 64-bit integer left operand
 * with a single-precision or decimal right operand, and a 32-bit integer left operand with a
 * 64-bit or 32-bit right operand. Every overload has the same shape. When checkNulls is set, it
 * reads the null sentinels of both operands and of the result once, then writes the result
 * sentinel wherever either input matches its operand's sentinel; for all other rows it stores the
 * remainder cast to the result type. When checkNulls is clear, a tighter loop skips every sentinel
 * test. Both loops poll cancelled before each element and stop early, leaving later slots of res
 * as they were, and only the first count elements of each array are touched.
 */
namespace C1.DataEngine
{
    //BINARY Mod
    internal class ModBinary : BinaryArrayOperation
    {
        #region Op* INT
        internal override void Compute(long[] col1, float[] col2, short[] res, int count)
        {
            // checkNulls picks between the sentinel-aware loop below and the plain loop at the
            // end. Both paths store the same remainder for rows that are not null, so the flag
            // only decides whether sentinels are honoured.
            if (checkNulls)
            {
                // The AllowNull flags are read once per call, so they stay fixed for the whole
                // batch even if the operands change while it runs.
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                // When an operand does not allow nulls, its sentinel falls back to zero. That zero
                // is never compared, because each test below is guarded by the matching AllowNull
                // flag, so a real zero in the data is still computed normally.
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                float null2 = allowNull2 ? operands[1].NullValue.SingleValue : 0f;
                // The result sentinel is read in the result element type, here Int16, so it can be
                // stored into res without conversion.
                short nullResult = result.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    // cancelled is checked before each element. Once it is set the method returns,
                    // and res keeps whatever it held from index i onward.
                    if (!cancelled)
                    {
                        // && binds tighter than ||, so a row is null when either operand is
                        // nullable and equals its own sentinel. For example, col1[i] equal to
                        // null1 alone is enough, whatever col2[i] holds.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The long is converted to float before %, so the remainder is a float
                        // whose sign follows the dividend: 7 % 2.5f is 2 and -7 % 2.5f is -2, and
                        // the cast keeps 2 or -2. A zero divisor yields NaN rather than an
                        // exception at the % itself.
                        res[i] = (short)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            // Plain path with no sentinel tests. Cancellation is folded into the loop condition,
            // so the loop stops before the next element once it is set.
            for (int i = 0; i < count && !cancelled; i++)
            {
                res[i] = (short)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(long[] col1, float[] col2, sbyte[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                // The left sentinel is read as Int64 to match col1 and the right one as Single to
                // match col2, so each comparison below is made in that column's own type.
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                float null2 = allowNull2 ? operands[1].NullValue.SingleValue : 0f;
                // The result sentinel is read as SByte to match res.
                sbyte nullResult = result.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // A row whose operands are both non-nullable never takes this branch,
                        // because both guards are false.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The cast to sbyte truncates the float remainder toward zero: 9 % 2.5f is
                        // 1.5f, which is stored as 1.
                        res[i] = (sbyte)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    // Reached only when cancelled is set; rows from i onward are left unwritten.
                    return;
                }
                return;
            }
            // Fast path used when checkNulls is clear; every row is computed, including rows that
            // would match a sentinel.
            for (int i = 0; i < count && !cancelled; i++)
            {
                res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(long[] col1, float[] col2, byte[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                float null2 = allowNull2 ? operands[1].NullValue.SingleValue : 0f;
                // The sentinel for a byte result is read as ByteValue so it fits res directly.
                byte nullResult = result.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // Each operand is matched only against its own sentinel. A left value
                        // equal to null2 is not treated as null.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // For a byte result, for example, 200 % 256f is 200f and is stored as 200;
                        // the fractional part of any remainder is dropped by the cast.
                        res[i] = (byte)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    // Leaving here keeps the remaining slots of res as they were before the call.
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same remainder and cast as the null-aware loop, without the sentinel test.
                res[i] = (byte)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(long[] col1, float[] col2, char[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                float null2 = allowNull2 ? operands[1].NullValue.SingleValue : 0f;
                // The char result sentinel is read as CharValue and written unchanged on null
                // rows.
                char nullResult = result.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // Null rows skip the division entirely, so a sentinel divisor never
                        // reaches %.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The float remainder is converted to ushort first and then to char, which
                        // shares ushort's 16-bit range. For example, 65 % 100f is 65f and becomes
                        // char code 65.
                        res[i] = (char)(ushort)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same two-step float to ushort to char conversion as the null-aware path.
                res[i] = (char)(ushort)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(long[] col1, float[] col2, double[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                float null2 = allowNull2 ? operands[1].NullValue.SingleValue : 0f;
                // A double result takes its sentinel through DoubleValue.
                double nullResult = result.NullValue.DoubleValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // Sentinel comparison happens before any arithmetic, so the stored value
                        // is either the sentinel or a remainder, never both.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // No cast is written because the float remainder widens implicitly to
                        // double; 7 % 2.5f stores 2.0.
                        res[i] = col1[i] % col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same implicit float to double widening as above.
                res[i] = col1[i] % col2[i];
            }
        }

        internal override void Compute(long[] col1, float[] col2, float[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                float null2 = allowNull2 ? operands[1].NullValue.SingleValue : 0f;
                // The result sentinel here is a Single, the same element type as col2, though it
                // is read from result rather than from the right operand.
                float nullResult = result.NullValue.SingleValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // Non-null rows fall through to the remainder; null rows continue at the
                        // next index.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The remainder of a long and a float is already a float, so the cast
                        // changes no value; 5 % 1.5f stores 0.5f.
                        res[i] = (float)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain loop storing the float remainder directly.
                res[i] = (float)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(long[] col1, float[] col2, decimal[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                float null2 = allowNull2 ? operands[1].NullValue.SingleValue : 0f;
                // The decimal result sentinel is read once before the loop.
                decimal nullResult = result.NullValue.DecimalValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // The sentinel test mirrors the other overloads; only the result
                        // sentinel's type differs.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // Converting the float remainder to decimal keeps about seven significant
                        // digits, e.g. 7 % 2.5f gives 2m. A NaN produced by a zero divisor makes
                        // this conversion throw OverflowException, ending the batch with earlier
                        // rows already written.
                        res[i] = (decimal)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same float to decimal conversion and the same throwing case as the null-aware
                // path.
                res[i] = (decimal)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(long[] col1, decimal[] col2, long[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                // decimal equality compares values, not scale, so a divisor of 5.0m matches a
                // sentinel of 5m.
                decimal null2 = allowNull2 ? operands[1].NullValue.DecimalValue : decimal.Zero;
                long nullResult = result.NullValue.Int64Value;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // Both tests run in their own types: long for col1 and decimal for col2.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The decimal divisor is truncated to long before %, so the remainder is
                        // an integer: 7 % 2.9m becomes 7 % 2, which is 1, not 1.2. A divisor that
                        // truncates to zero, such as 0.5m, throws DivideByZeroException, and one
                        // outside the long range throws OverflowException.
                        res[i] = col1[i] % (long)col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same truncation of the divisor, with the same exceptions, without sentinel
                // checks.
                res[i] = col1[i] % (long)col2[i];
            }
        }

        internal override void Compute(long[] col1, decimal[] col2, int[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                decimal null2 = allowNull2 ? operands[1].NullValue.DecimalValue : decimal.Zero;
                // An int result reads its sentinel through Int32Value.
                int nullResult = result.NullValue.Int32Value;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The remainder is computed in long and then narrowed to int; for example
                        // 10 % 3.7m becomes 10 % 3, which is 1.
                        res[i] = (int)(col1[i] % (long)col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain path with the same truncate-then-narrow steps.
                res[i] = (int)(col1[i] % (long)col2[i]);
            }
        }

        internal override void Compute(long[] col1, decimal[] col2, short[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                decimal null2 = allowNull2 ? operands[1].NullValue.DecimalValue : decimal.Zero;
                // The Int16 sentinel matches the short result array.
                short nullResult = result.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The sign follows the dividend after truncation: -7 % 2.4m becomes -7 %
                        // 2, which is -1.
                        res[i] = (short)(col1[i] % (long)col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same conversion chain as the null-aware branch.
                res[i] = (short)(col1[i] % (long)col2[i]);
            }
        }

        internal override void Compute(long[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                decimal null2 = allowNull2 ? operands[1].NullValue.DecimalValue : decimal.Zero;
                // The SByte sentinel is read once and reused for every null row.
                sbyte nullResult = result.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The long remainder is narrowed to sbyte; for example 100 % 30.9m becomes
                        // 100 % 30, which is 10.
                        res[i] = (sbyte)(col1[i] % (long)col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain loop with identical arithmetic.
                res[i] = (sbyte)(col1[i] % (long)col2[i]);
            }
        }

        internal override void Compute(long[] col1, decimal[] col2, byte[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                decimal null2 = allowNull2 ? operands[1].NullValue.DecimalValue : decimal.Zero;
                // Byte sentinel for the byte result column.
                byte nullResult = result.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // A null on either side yields the byte sentinel without touching the
                        // divisor.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The truncated divisor decides the remainder: 255 % 256.5m becomes 255 %
                        // 256, which is 255.
                        res[i] = (byte)(col1[i] % (long)col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Non-null-aware counterpart of the loop above.
                res[i] = (byte)(col1[i] % (long)col2[i]);
            }
        }

        internal override void Compute(long[] col1, decimal[] col2, char[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                decimal null2 = allowNull2 ? operands[1].NullValue.DecimalValue : decimal.Zero;
                // The char sentinel is read through CharValue.
                char nullResult = result.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // Unlike the float overload, the long remainder is cast straight to char
                        // with no ushort step; 66 % 100.5m becomes 66 % 100, which is char code
                        // 66.
                        res[i] = (char)(col1[i] % (long)col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Direct long to char cast, as in the null-aware path.
                res[i] = (char)(col1[i] % (long)col2[i]);
            }
        }

        internal override void Compute(long[] col1, decimal[] col2, double[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                decimal null2 = allowNull2 ? operands[1].NullValue.DecimalValue : decimal.Zero;
                // Double sentinel for the double result.
                double nullResult = result.NullValue.DoubleValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The long remainder widens implicitly to double; 9 % 4.99m becomes 9 % 4
                        // and stores 1.0.
                        res[i] = col1[i] % (long)col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same implicit widening without null checks.
                res[i] = col1[i] % (long)col2[i];
            }
        }

        internal override void Compute(long[] col1, decimal[] col2, float[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                decimal null2 = allowNull2 ? operands[1].NullValue.DecimalValue : decimal.Zero;
                // Single sentinel for the float result.
                float nullResult = result.NullValue.SingleValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The long remainder converts implicitly to float, so no cast is written.
                        res[i] = col1[i] % (long)col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same implicit conversion in the plain loop.
                res[i] = col1[i] % (long)col2[i];
            }
        }

        internal override void Compute(long[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                long null1 = allowNull1 ? operands[0].NullValue.Int64Value : 0;
                decimal null2 = allowNull2 ? operands[1].NullValue.DecimalValue : decimal.Zero;
                // Decimal sentinel for the decimal result.
                decimal nullResult = result.NullValue.DecimalValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // Even with a decimal result, the fractional part of the divisor is
                        // dropped before %: 9 % 4.99m stores 1m, not 4.01m.
                        res[i] = (decimal)(col1[i] % (long)col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same truncate-then-convert steps as the null-aware path.
                res[i] = (decimal)(col1[i] % (long)col2[i]);
            }
        }

        internal override void Compute(int[] col1, long[] col2, long[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                // The left sentinel is read as Int32 to match col1 and the right one as Int64 to
                // match col2.
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? operands[1].NullValue.Int64Value : 0;
                long nullResult = result.NullValue.Int64Value;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // In the comparison, the int sentinel and col1 share a type; the long
                        // sentinel is compared with col2 as long.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // col1[i] is promoted to long before %, so the remainder is a long; 7 % 3L
                        // is 1. A zero divisor throws DivideByZeroException, and rows already
                        // written stay in res.
                        res[i] = col1[i] % col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same promotion and zero-divisor behaviour in the plain loop.
                res[i] = col1[i] % col2[i];
            }
        }

        internal override void Compute(int[] col1, long[] col2, int[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? operands[1].NullValue.Int64Value : 0;
                // Int32 sentinel for the int result.
                int nullResult = result.NullValue.Int32Value;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The remainder's magnitude never exceeds |col1[i]| and its sign follows
                        // col1[i], so narrowing back to int keeps the value: -9 % 4L is -1.
                        res[i] = (int)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same narrowing, which never loses the value, as the null-aware path.
                res[i] = (int)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, long[] col2, short[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? operands[1].NullValue.Int64Value : 0;
                // Int16 sentinel for the short result.
                short nullResult = result.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The long remainder is narrowed to short; 1000 % 7L is 6.
                        res[i] = (short)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain loop with the same narrowing.
                res[i] = (short)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, long[] col2, sbyte[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? operands[1].NullValue.Int64Value : 0;
                // SByte sentinel read once for the batch.
                sbyte nullResult = result.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // Narrowed to sbyte after the long remainder; 100 % 30L is 10.
                        res[i] = (sbyte)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same narrowing without sentinel checks.
                res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, long[] col2, byte[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? operands[1].NullValue.Int64Value : 0;
                // Byte sentinel for the byte result.
                byte nullResult = result.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // Narrowed to byte; 250 % 300L is 250 and is stored unchanged.
                        res[i] = (byte)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain counterpart of the byte loop.
                res[i] = (byte)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, long[] col2, char[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? operands[1].NullValue.Int64Value : 0;
                // Char sentinel read through CharValue.
                char nullResult = result.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The long remainder is cast directly to char; 65 % 70L is char code 65.
                        res[i] = (char)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same direct cast in the plain loop.
                res[i] = (char)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, long[] col2, double[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? operands[1].NullValue.Int64Value : 0;
                // Double sentinel for the double result.
                double nullResult = result.NullValue.DoubleValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The long remainder widens implicitly to double; 7 % 3L stores 1.0.
                        res[i] = col1[i] % col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same implicit widening without null checks.
                res[i] = col1[i] % col2[i];
            }
        }

        internal override void Compute(int[] col1, long[] col2, float[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? operands[1].NullValue.Int64Value : 0;
                // Single sentinel for the float result.
                float nullResult = result.NullValue.SingleValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The long remainder converts implicitly to float.
                        res[i] = col1[i] % col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain loop with the same implicit conversion.
                res[i] = col1[i] % col2[i];
            }
        }

        internal override void Compute(int[] col1, long[] col2, decimal[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                long null2 = allowNull2 ? operands[1].NullValue.Int64Value : 0;
                // Decimal sentinel for the decimal result.
                decimal nullResult = result.NullValue.DecimalValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The integer remainder converts exactly to decimal; 7 % 3L stores 1m.
                        res[i] = (decimal)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same exact conversion in the plain loop.
                res[i] = (decimal)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, int[] col2, long[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                // Both sentinels are read as Int32 because both operand columns are int.
                int null2 = allowNull2 ? operands[1].NullValue.Int32Value : 0;
                long nullResult = result.NullValue.Int64Value;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // Both comparisons are int to int, so no widening is involved in the null
                        // test.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The remainder is computed in 32-bit arithmetic and then widened to long:
                        // -7 % 3 is -1, stored as -1L.
                        res[i] = col1[i] % col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same 32-bit remainder widened to long.
                res[i] = col1[i] % col2[i];
            }
        }

        internal override void Compute(int[] col1, int[] col2, int[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? operands[1].NullValue.Int32Value : 0;
                // Int32 sentinel for an int result; operands and result share one type in this
                // overload.
                int nullResult = result.NullValue.Int32Value;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // No conversion is needed. A zero divisor throws DivideByZeroException on
                        // either path, ending the batch with earlier rows already written.
                        res[i] = col1[i] % col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain int remainder with the same zero-divisor exception.
                res[i] = col1[i] % col2[i];
            }
        }

        internal override void Compute(int[] col1, int[] col2, short[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? operands[1].NullValue.Int32Value : 0;
                // Int16 sentinel for the short result.
                short nullResult = result.NullValue.Int16Value;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The int remainder is narrowed to short; 1000 % 7 is 6.
                        res[i] = (short)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same narrowing without sentinel tests.
                res[i] = (short)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, int[] col2, sbyte[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? operands[1].NullValue.Int32Value : 0;
                // SByte sentinel read once.
                sbyte nullResult = result.NullValue.SByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // Narrowed to sbyte; -100 % 30 is -10, with the sign taken from the
                        // dividend.
                        res[i] = (sbyte)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain loop with identical narrowing.
                res[i] = (sbyte)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, int[] col2, byte[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? operands[1].NullValue.Int32Value : 0;
                // Byte sentinel for the byte result.
                byte nullResult = result.NullValue.ByteValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // Null rows bypass the division, so a divisor equal to a zero sentinel is
                        // never divided by.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // Narrowed to byte; 200 % 256 is 200.
                        res[i] = (byte)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same narrowing in the fast path.
                res[i] = (byte)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, int[] col2, char[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? operands[1].NullValue.Int32Value : 0;
                // Char sentinel read through CharValue.
                char nullResult = result.NullValue.CharValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // Either operand matching its sentinel is enough to store the char
                        // sentinel.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The int remainder is cast directly to char; 66 % 100 is char code 66.
                        res[i] = (char)(col1[i] % col2[i]);
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain loop with the same direct cast.
                res[i] = (char)(col1[i] % col2[i]);
            }
        }

        internal override void Compute(int[] col1, int[] col2, double[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? operands[1].NullValue.Int32Value : 0;
                // Double sentinel for the double result.
                double nullResult = result.NullValue.DoubleValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The integer remainder is taken first and then widened implicitly, so 7 %
                        // 2 stores 1.0, not 3.5.
                        res[i] = col1[i] % col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Same integer-then-widen order without sentinel checks.
                res[i] = col1[i] % col2[i];
            }
        }

        internal override void Compute(int[] col1, int[] col2, float[] res, int count)
        {
            if (checkNulls)
            {
                bool allowNull1 = operands[0].AllowNull;
                bool allowNull2 = operands[1].AllowNull;
                int null1 = allowNull1 ? operands[0].NullValue.Int32Value : 0;
                int null2 = allowNull2 ? operands[1].NullValue.Int32Value : 0;
                // Single sentinel for the float result.
                float nullResult = result.NullValue.SingleValue;
                int i = 0;
                while (i < count)
                {
                    if (!cancelled)
                    {
                        // The null test is identical to the other int overloads; only the stored
                        // types differ.
                        if (allowNull1 && null1 == col1[i] || allowNull2 && null2 == col2[i])
                        {
                            res[i] = nullResult;
                            i++;
                            continue;
                        }
                        // The int remainder converts implicitly to float after the integer %, so 9
                        // % 4 stores 1f.
                        res[i] = col1[i] % col2[i];
                        i++;
                        continue;
                    }
                    return;
                }
                return;
            }
            for (int i = 0; i < count && !cancelled; i++)
            {
                // Plain loop with the same integer remainder and implicit conversion.
                res[i] = col1[i] % col2[i];
            }
        }
        #endregion
    }
}
