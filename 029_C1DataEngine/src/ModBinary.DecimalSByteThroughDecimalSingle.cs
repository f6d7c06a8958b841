/*
 * Computes row-by-row remainders for a left operand stored as decimal values and a right operand
 * stored as sbyte, byte, char, double or float. Each Op overload converts col1[i] to the right
 * operand's type, takes col1[i] % col2[i] for the first count rows and casts the remainder into
 * res, whose element type picks the overload. When _allowNull is set, the overload reads sentinel
 * values from _columns[0], _columns[1] and _resultColumn before its loop. Any row whose operand
 * equals its column's sentinel gets the result sentinel instead of a computed remainder. When
 * _allowNull is clear, a plain loop does the remainder with no null handling.
 */
using System.Reflection;

namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ModBinary : BinaryOperation
    {
        /// <summary>
        /// With an sbyte divisor the decimal is truncated toward zero before the remainder. For
        /// example, 7.9m and 3 give (sbyte)7 % 3 = 1, and res receives the byte 1.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
        {
            // _allowNull picks the loop. When it is false no row is treated as null, even if a
            // column's own AllowNull flag is set, and every row goes through the division.
            if (_allowNull)
            {
                // Both column flags are read once here rather than per row, so the loop below sees
                // one fixed decision for the whole batch.
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                // A column that does not allow nulls gets a sentinel of zero, but that zero is
                // never compared, because the && in the loop tests the flag first and
                // short-circuits.
                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                sbyte?    c = (cAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0);
                // The value written for every null row comes from the result column and is read
                // once before the loop.
                byte?     iN = _resultColumn.NullValue.byteValue;

                // Only indexes 0 to count-1 are touched. A count of zero or less writes nothing,
                // and any array shorter than count throws IndexOutOfRangeException partway
                // through.
                for (int i = 0; i < count; i++)
                {
                  // The sentinel test uses the raw operands before any conversion, so a sentinel
                  // of 7.9m matches only 7.9m and not 7.0m, even though both truncate to 7. A
                  // flagged row skips the division, so a zero divisor that is also the divisor
                  // column's sentinel yields iN instead of throwing.
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (byte)((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  // (sbyte)col1[i] throws OverflowException for values outside -128..127 after
                  // truncation. The int remainder takes the sign of the dividend, so -7.9m and 3
                  // give -1, which an unchecked byte cast turns into 255. A zero in col2 throws
                  // DivideByZeroException.
                  res[i] = (byte)((sbyte)col1[i] % col2[i]);
                }
            }
        }

        internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                sbyte?    c = (cAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0);
                char?     iN = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                  // This has the same two-part null test as every overload. The left test compares
                  // decimals, and decimal equality ignores trailing zeros, so 2.0m and 2.00m both
                  // match a 2m sentinel.
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (char)((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  // The sbyte truncation happens before the remainder, so the fraction of col1
                  // never reaches the result. For example, 10.75m % 4 gives 10 % 4 = 2.
                  res[i] = (char)((sbyte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder is widened exactly into double. For example, 10.2m with divisor -4
        /// gives 10 % -4 = 2, stored as 2.0. The result takes the dividend's sign, not the
        /// divisor's.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                // c is a nullable sbyte, so c == col2[i] is a lifted comparison that is true only
                // when both hold the same number.
                sbyte?    c = (cAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0);
                double?   iN = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = ((sbyte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders here lie within -127..127, so the widening to float is exact. For example,
        /// -100.3m and 7 give -100 % 7 = -2, stored as -2f.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                // This sentinel set-up mirrors the other overloads. Only the result sentinel's
                // type changes, read through the matching floatValue accessor.
                sbyte?    c = (cAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0);
                float?    iN = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = ((sbyte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder widens implicitly to decimal, but the fraction was already lost when
        /// col1 was cast to sbyte. For example, 7.9m % 3 yields 1, not 1.9.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                sbyte?    c = (cAllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0);
                // The result sentinel is already a decimal, so null rows receive it unchanged with
                // no conversion.
                decimal?  iN = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((sbyte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  // An overflow in the sbyte cast or a zero divisor stops the loop with an
                  // exception, leaving the earlier rows of res written and the later ones
                  // untouched.
                  res[i] = ((sbyte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// With a byte divisor, col1 must truncate into 0..255, or the (byte) cast throws
        /// OverflowException. For example, -0.5m truncates to 0 and is accepted, while -1m and 256m
        /// throw. byte % byte is computed as a non-negative int.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                // A byte sentinel of zero, when the divisor column allows nulls, lets zero
                // divisors be reported as null rows instead of throwing DivideByZeroException.
                byte?     c = (cAllowNull ? _columns[1].NullValue.byteValue : (byte)0);
                long?     iN = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (long)((byte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  // Worked example: 255.9m truncates to 255, and 255 % 10 = 5 is widened to the
                  // long 5.
                  res[i] = (long)((byte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The remainder is always below the divisor and at most 254, so it fits the int result
        /// without loss.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                byte?     c = (cAllowNull ? _columns[1].NullValue.byteValue : (byte)0);
                int?      iN = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (int)((byte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  // A zero in col2 throws DivideByZeroException here, because this loop has no
                  // sentinel check to skip that row.
                  res[i] = (int)((byte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Byte remainders of at most 254 always fit in short, so the outer cast never changes the
        /// value.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                byte?     c = (cAllowNull ? _columns[1].NullValue.byteValue : (byte)0);
                short?    iN = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (short)((byte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (short)((byte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The remainder can reach 254, so values above 127 wrap under an unchecked sbyte cast. For
        /// example, 200m % 250 gives 200, stored as -56.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                byte?     c = (cAllowNull ? _columns[1].NullValue.byteValue : (byte)0);
                // The sbyte result sentinel is written as-is and is not derived from either
                // operand column.
                sbyte?    iN = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (sbyte)((byte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (sbyte)((byte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The remainder is smaller than a divisor of at most 255, so the outer byte cast is exact.
        /// For example, 13m % 5 gives 3.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                byte?     c = (cAllowNull ? _columns[1].NullValue.byteValue : (byte)0);
                byte?     iN = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (byte)((byte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  // Both casts to byte are needed. The inner one converts the decimal, and the
                  // outer one narrows the int that byte % byte produces.
                  res[i] = (byte)((byte)col1[i] % col2[i]);
                }
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                byte?     c = (cAllowNull ? _columns[1].NullValue.byteValue : (byte)0);
                char?     iN = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (char)((byte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (char)((byte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// There are no outer parentheses, but % still runs on the int operands first, and only the
        /// int result widens to double. For example, 9.99m % 4 gives 9 % 4 = 1.0, not 1.99.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                byte?     c = (cAllowNull ? _columns[1].NullValue.byteValue : (byte)0);
                double?   iN = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                  // Because the byte cast happens after this test, a left value that would
                  // overflow the cast is never converted on a null row.
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (byte)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (byte)col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// Remainders of at most 254 convert to float exactly.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                byte?     c = (cAllowNull ? _columns[1].NullValue.byteValue : (byte)0);
                float?    iN = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (byte)col1[i] % col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (byte)col1[i] % col2[i];
                }
            }
        }

        /// <summary>
        /// The int remainder widens implicitly to decimal, with the same truncation of col1 as the
        /// other byte overloads. For example, 12.5m % 5 gives 2.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                byte?     c = (cAllowNull ? _columns[1].NullValue.byteValue : (byte)0);
                decimal?  iN = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                  // If both columns allow nulls, one matching operand is enough to mark the row
                  // null, because the two tests are joined by ||.
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((byte)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = ((byte)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// With a char divisor, col1 is converted to a UTF-16 code unit. Values must truncate into
        /// 0..65535, or (char)col1[i] throws OverflowException. For example, 100m with a divisor of
        /// code 30 gives 100 % 30 = 10.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                // The char sentinel is compared by code unit against col2, and a zero sentinel of
                // '\0' would catch zero divisors.
                char?     c = (cAllowNull ? _columns[1].NullValue.charValue : (char)0);
                long?     iN = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (long)((char)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (long)((char)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// char % char promotes both operands to int, so the remainder is non-negative and below
        /// 65535. It fits the int result unchanged.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                char?     c = (cAllowNull ? _columns[1].NullValue.charValue : (char)0);
                int?      iN = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (int)((char)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (int)((char)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The remainder can reach 65534, which exceeds short. For example, 40000m % 50000 gives
        /// 40000, which wraps to -25536 under an unchecked short cast.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                char?     c = (cAllowNull ? _columns[1].NullValue.charValue : (char)0);
                short?    iN = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (short)((char)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (short)((char)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Only remainders 0..127 keep their value in sbyte. For example, 300m % 1000 gives 300,
        /// which wraps to 44 under an unchecked cast.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                char?     c = (cAllowNull ? _columns[1].NullValue.charValue : (char)0);
                sbyte?    iN = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (sbyte)((char)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (sbyte)((char)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The byte result keeps only the low eight bits of larger remainders under an unchecked
        /// cast. For example, 300 becomes 44, while 65m % 70 stays 65.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                char?     c = (cAllowNull ? _columns[1].NullValue.charValue : (char)0);
                byte?     iN = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (byte)((char)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (byte)((char)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The remainder is below the divisor's code, so the outer char cast never loses
        /// information. For example, 'z' code 122m with divisor 'a' code 97 gives code 25.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                char?     c = (cAllowNull ? _columns[1].NullValue.charValue : (char)0);
                char?     iN = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (char)((char)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (char)((char)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders below 65535 widen exactly to double. The decimal's fraction is dropped by the
        /// char cast before the division.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                char?     c = (cAllowNull ? _columns[1].NullValue.charValue : (char)0);
                double?   iN = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((char)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = ((char)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Values under 65536 are exactly representable in float, so this widening is exact.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                char?     c = (cAllowNull ? _columns[1].NullValue.charValue : (char)0);
                float?    iN = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((char)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = ((char)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int remainder widens implicitly to decimal. A zero code in col2 throws
        /// DivideByZeroException unless the divisor's sentinel flags that row first.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                char?     c = (cAllowNull ? _columns[1].NullValue.charValue : (char)0);
                decimal?  iN = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((char)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = ((char)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// With a double divisor, col1 becomes a double, which rounds decimals with more
        /// significant digits than double holds. double % double keeps the dividend's sign and does
        /// not throw on zero, but returns NaN. For example, 7.5m % 2.0 = 1.5, truncated by the long
        /// cast to 1.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                // c is a nullable double compared with ==, so a NaN sentinel never matches any
                // row, because NaN equals nothing, itself included.
                double?   c = (cAllowNull ? _columns[1].NullValue.doubleValue : (double)0);
                long?     iN = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (long)((double)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  // A NaN or out-of-range remainder has no long equivalent. In an unchecked
                  // context the cast yields an unspecified value rather than an exception.
                  res[i] = (long)((double)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The int cast truncates toward zero. For example, -7.5m % 2.0 = -1.5, which becomes -1.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                double?   c = (cAllowNull ? _columns[1].NullValue.doubleValue : (double)0);
                int?      iN = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (int)((double)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  // A zero divisor produces NaN here, and the int it casts to is unspecified in an
                  // unchecked context, so no exception marks those rows.
                  res[i] = (int)((double)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// A fractional remainder is truncated by the short cast. For example, 100.25m % 3.0 =
        /// 1.25, which becomes 1.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                double?   c = (cAllowNull ? _columns[1].NullValue.doubleValue : (double)0);
                short?    iN = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (short)((double)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (short)((double)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// sbyte can hold the truncated remainder only when it lies within -128..127. Larger
        /// magnitudes, possible with big divisors, give unspecified values in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                double?   c = (cAllowNull ? _columns[1].NullValue.doubleValue : (double)0);
                sbyte?    iN = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (sbyte)((double)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (sbyte)((double)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Negative remainders such as -1.5, truncated to -1, fall outside byte. Like NaN from a
        /// zero divisor, they convert to an unspecified value in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                double?   c = (cAllowNull ? _columns[1].NullValue.doubleValue : (double)0);
                byte?     iN = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (byte)((double)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (byte)((double)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The truncated remainder becomes a char code. Negative or NaN remainders have no char
        /// equivalent and give unspecified codes in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                double?   c = (cAllowNull ? _columns[1].NullValue.doubleValue : (double)0);
                char?     iN = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (char)((double)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (char)((double)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// No truncation occurs, so fractions survive. For example, 10.5m % 4.0 = 2.5 and -7.5m %
        /// 2.0 = -1.5. A zero divisor yields NaN, and an infinite divisor returns the dividend.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                double?   c = (cAllowNull ? _columns[1].NullValue.doubleValue : (double)0);
                // Even when the result sentinel is NaN it is still written on null rows, because
                // the write does not depend on comparing it.
                double?   iN = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((double)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = ((double)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The remainder is computed in double and then rounded to the nearest float, so precision
        /// beyond float's roughly seven digits is lost only at this last step.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                double?   c = (cAllowNull ? _columns[1].NullValue.doubleValue : (double)0);
                float?    iN = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (float)((double)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (float)((double)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Converting the double remainder back to decimal throws OverflowException for NaN or
        /// infinity. So here a zero divisor throws, unlike the other double overloads.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                double?   c = (cAllowNull ? _columns[1].NullValue.doubleValue : (double)0);
                decimal?  iN = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                  // Null rows skip the conversion, so a zero divisor flagged by the divisor
                  // column's sentinel gives iN instead of an OverflowException.
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (decimal)((double)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (decimal)((double)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// With a float divisor, col1 is rounded to float first. For example, 16777217m becomes
        /// 16777216f, so 16777217m % 2f gives 0 rather than 1. The long cast then truncates the
        /// fractional remainder.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                // c is a nullable float, so a NaN sentinel in the divisor column can never flag a
                // row.
                float?    c = (cAllowNull ? _columns[1].NullValue.floatValue : (float)0);
                long?     iN = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (long)((float)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (long)((float)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncation toward zero applies to the float remainder. For example, 9.5m % 4f = 1.5f,
        /// which becomes 1, and a zero divisor gives NaN, converted to an unspecified int.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                float?    c = (cAllowNull ? _columns[1].NullValue.floatValue : (float)0);
                int?      iN = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (int)((float)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (int)((float)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Remainders below the divisor's magnitude fit in short only for divisors under 32768.
        /// Beyond that, values are unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                float?    c = (cAllowNull ? _columns[1].NullValue.floatValue : (float)0);
                short?    iN = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (short)((float)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (short)((float)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// For example, 50.75m % 20f = 10.75f, truncated to 10, while remainders outside -128..127
        /// give unspecified sbyte values.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                float?    c = (cAllowNull ? _columns[1].NullValue.floatValue : (float)0);
                sbyte?    iN = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (sbyte)((float)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (sbyte)((float)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Only truncated remainders within 0..255 keep their value. Negative ones such as -3.5f,
        /// truncated to -3, are out of range and give unspecified values in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                float?    c = (cAllowNull ? _columns[1].NullValue.floatValue : (float)0);
                byte?     iN = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (byte)((float)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (byte)((float)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The truncated float remainder is stored as a char code, which is meaningful only for
        /// results within 0..65535.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                float?    c = (cAllowNull ? _columns[1].NullValue.floatValue : (float)0);
                char?     iN = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (char)((float)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (char)((float)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The float remainder widens exactly to double, but the rounding already done in
        /// (float)col1[i] remains. For example, 0.1m % 1f gives the float nearest 0.1, about
        /// 0.100000001490116 as a double.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                float?    c = (cAllowNull ? _columns[1].NullValue.floatValue : (float)0);
                double?   iN = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((float)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = ((float)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// Everything stays in float. For example, 7.25m % 2f = 1.25f, and a zero divisor yields
        /// NaN without throwing.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                float?    c = (cAllowNull ? _columns[1].NullValue.floatValue : (float)0);
                float?    iN = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = ((float)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = ((float)col1[i] % col2[i]);
                }
            }
        }

        /// <summary>
        /// The float remainder is converted to decimal, which throws OverflowException when the
        /// divisor is zero and the remainder is NaN. Rows flagged as null avoid this because they
        /// never reach the conversion.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool bAllowNull = _columns[0].AllowNull;
                bool cAllowNull = _columns[1].AllowNull;

                decimal b = (bAllowNull ? _columns[0].NullValue.decimalValue : (decimal)0);
                float?    c = (cAllowNull ? _columns[1].NullValue.floatValue : (float)0);
                decimal?  iN = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                  // The null path writes iN.Value on flagged rows and computes on all others, so
                  // res holds exactly count entries either way.
                  if ((bAllowNull && b == col1[i]) || (cAllowNull && c == col2[i]))
                        res[i] = iN.Value;
                    else
                        res[i] = (decimal)((float)col1[i] % col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                  res[i] = (decimal)((float)col1[i] % col2[i]);
                }
            }
        }
    }
}
