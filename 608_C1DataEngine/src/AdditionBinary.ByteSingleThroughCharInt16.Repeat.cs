/*
 * Adds two columns element by element: byte with float, byte with decimal, char with long, char
 * with int, and char with short, writing each sum into a result array of a chosen numeric type.
 * Each Op overload takes the first count rows of col1 and col2 and writes into res at the same
 * index, so the caller picks the overload by the element types of the three arrays. Every overload
 * reads the same inherited state: _allowNull picks the loop, _columns and _resultColumn supply the
 * null sentinels, and _cancelled can stop a run between rows. When nulls are allowed, a row whose
 * operand equals its column's sentinel gets the result column's sentinel instead of a sum.
 */
using System;

namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// C# promotes the byte to float, so the sum is a float and the cast truncates toward zero;
        /// for example 200 + 100.5f = 300.5f, stored as 300.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, Int16[] res, Int32 count)
        {
            // _allowNull chooses the loop once per call, so no sentinel is read and no per-row
            // test is made when nulls are off.
            if (_allowNull)
            {
                // Nulls are marked by sentinel values, not by a separate flag, and these
                // per-column settings are read once before the loop instead of on every row.
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // Because byteValue and the literal 0 meet in a conditional, col1Null has type
                // int; the 0 is never compared, since a false col1AllowNull short-circuits the row
                // test.
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                // The float sentinel is matched by exact float equality with each col2 value.
                var col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                // The output sentinel comes from the result column's own null value, so a null row
                // is marked in the output's representation rather than by a computed sum.
                var resNull = _resultColumn.NullValue.shortValue;
                // _cancelled is checked before each row; if it becomes true partway through, rows
                // from that index on are left as they were in res. count must not exceed the
                // length of any of the three arrays, or indexing throws IndexOutOfRangeException.
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // && binds tighter than ||, so this reads as (col1 nullable and equal to its
                    // sentinel) or (col2 nullable and equal to its sentinel); one null operand is
                    // enough to make the output row null.
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Int16)(col1[i] + col2[i]);
                }
            }
            else
            {
                // With nulls off, every value is summed as is, even one that happens to equal a
                // column's sentinel.
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The byte is promoted to float and the float sum is truncated toward zero into the signed
        /// byte; for example 10 + 2.5f = 12.5f gives 12.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                // The sbyte sentinel of the result column replaces the sum on any row where either
                // operand is null.
                var resNull = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    // A row is null if either operand matches its column's sentinel, and only the
                    // columns that allow null are checked.
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (SByte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The float sum is truncated toward zero into a byte; for example 3 + 4.75f = 7.75f stores
        /// 7.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                // The result column's byte sentinel is what null rows receive.
                var resNull = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The float sum is truncated to a UTF-16 code unit; for example 60 + 5.9f = 65.9f becomes
        /// 65, the character 'A'.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                // Null rows get the result column's char sentinel.
                var resNull = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The addition is done in float precision before it is widened to double, so the result
        /// has only float accuracy; for example 1 + 0.1f is 1.1f, which widens to about
        /// 1.10000002384.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                // Null rows are filled with the result column's double sentinel.
                var resNull = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Double)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The sum is already a float, so this cast changes nothing and the result is the plain
        /// float sum.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                // The result column uses the same floatValue accessor as col2, but its own
                // sentinel value.
                var resNull = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Single)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The explicit float-to-decimal conversion throws OverflowException when the float sum is
        /// NaN, infinity, or too large for decimal, so a single such row ends the call with an
        /// exception.
        /// </summary>
        internal override void Op(byte[] col1, float[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                // Null rows receive the result column's decimal sentinel.
                var resNull = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// col2 is first converted to Byte, so the addition is done in int. Decimal-to-byte drops
        /// the fraction toward zero and throws OverflowException if the truncated value is outside
        /// 0 to 255. For example 10 + 3.9m gives 10 + 3 = 13, stored as 13L.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                // Decimal equality ignores scale, so a sentinel of 1.0m also matches a stored
                // 1.00m.
                var col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                // Null rows get the result column's long sentinel.
                var resNull = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    // The cast only widens the int sum, which after the byte conversion lies
                    // between 0 and 510.
                    res[i] = (Int64)(col1[i] + (Byte)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int64)(col1[i] + (Byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// After the byte conversion both operands are in 0 to 255, so the int sum is at most 510
        /// and the cast loses nothing. For example 255 + 7.2m gives 255 + 7 = 262.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                // The decimal sentinel is compared with the full decimal value, before any
                // truncation to byte; so 2.5m does not match a sentinel of 2m, even though it adds
                // as 2.
                var col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                var resNull = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Int32)(col1[i] + (Byte)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)(col1[i] + (Byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// The sum is at most 510, which fits in Int16, so this narrowing keeps the value exactly.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                // Null rows are written with the result column's short sentinel.
                var resNull = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Int16)(col1[i] + (Byte)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] + (Byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// In an unchecked context, sums above 127 keep only their low 8 bits; for example 100 +
        /// 100m gives 200, which is stored as -56.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                // Null rows get the result column's sbyte sentinel.
                var resNull = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (SByte)(col1[i] + (Byte)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] + (Byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// In an unchecked context, sums above 255 wrap; for example 200 + 100m gives 300, which is
        /// stored as 44.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                // Null rows are filled with the result column's byte sentinel.
                var resNull = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Byte)(col1[i] + (Byte)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] + (Byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// The int sum, from 0 to 510, becomes a UTF-16 code unit; for example 60 + 5.8m gives 60 +
        /// 5 = 65, the character 'A'.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                // Null rows receive the result column's char sentinel.
                var resNull = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Char)(col1[i] + (Byte)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)(col1[i] + (Byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// Integers up to 510 are exact in double, so this conversion does not round. The
        /// fractional part of col2 is already gone: 1 + 2.5m gives 3.0.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                // Null rows get the result column's double sentinel.
                var resNull = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Double)(col1[i] + (Byte)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Double)(col1[i] + (Byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// Values up to 510 are exact in float, so the only loss is the fraction that the earlier
        /// byte conversion drops.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                // Null rows get the result column's float sentinel.
                var resNull = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Single)(col1[i] + (Byte)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)(col1[i] + (Byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// The int sum converts exactly to decimal, but the byte conversion of col2 comes first, so
        /// 1 + 2.5m yields 3m.
        /// </summary>
        internal override void Op(byte[] col1, decimal[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.byteValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
                // Null rows are written with the result column's decimal sentinel.
                var resNull = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Decimal)(col1[i] + (Byte)col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] + (Byte)col2[i]);
                }
            }
        }
        /// <summary>
        /// The char widens to long, so the sum is long arithmetic; for example 'A' (65) + 1000L =
        /// 1065. The Int64 cast changes nothing.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // charValue and 0 meet in a conditional of type int, and the char in col1[i] is
                // widened to int for the comparison.
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                // Null rows get the result column's long sentinel.
                var resNull = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Int64)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int64)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// In an unchecked context, narrowing the long sum to Int32 keeps only its low 32 bits; for
        /// example 65 + 4294967296L = 4294967361 is stored as 65.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                // Null rows are filled with the result column's int sentinel.
                var resNull = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Int32)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Only the low 16 bits of the long sum are kept in an unchecked context; for example 'A' +
        /// 65536L = 65601 is stored as 65.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                // Null rows get the result column's short sentinel.
                var resNull = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Int16)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The long sum is narrowed to 8 signed bits in an unchecked context; for example 'A' +
        /// 100L = 165 is stored as -91.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's sbyte sentinel.
                var resNull = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (SByte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The long sum keeps its low 8 bits as an unsigned byte in an unchecked context; for
        /// example 'A' + 200L = 265 is stored as 9.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                // Null rows get the result column's byte sentinel.
                var resNull = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Adding a long to a char and casting back shifts the code unit; for example 'A' + 1L
        /// gives 'B'. In an unchecked context, sums beyond 65535 wrap modulo 65536.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                // Null rows get the result column's char sentinel.
                var resNull = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// A long sum whose magnitude is above 2^53 can round when converted to double, so large
        /// values may not round-trip exactly.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                // Null rows get the result column's double sentinel.
                var resNull = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Double)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Long-to-float rounds once the magnitude passes 2^24; for example a sum of 16777217 is
        /// stored as 16777216.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's float sentinel.
                var resNull = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Single)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Every long value is exactly representable in decimal, so this conversion never rounds.
        /// </summary>
        internal override void Op(char[] col1, long[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.longValue : 0;
                // Null rows are written with the result column's decimal sentinel.
                var resNull = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] + col2[i]);
                }
            }
        }
        internal override void Op(char[] col1, int[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                // The int sentinel of col2 is compared directly with each int value.
                var col2Null = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // Null rows get the result column's long sentinel.
                var resNull = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Int64)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int64)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The char widens to int, so the sum is already Int32 and the cast is an identity; for
        /// example 'A' + 10 = 75.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // Null rows receive the result column's int sentinel.
                var resNull = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Int32)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The int sum is narrowed to its low 16 bits in an unchecked context; for example 'A' +
        /// 65536 gives 65601, which is stored as 65.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // Null rows get the result column's short sentinel.
                var resNull = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Int16)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Narrowing to sbyte keeps the low 8 bits in an unchecked context; for example 'A' + 100 =
        /// 165 is stored as -91.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // Null rows are filled with the result column's sbyte sentinel.
                var resNull = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (SByte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The int sum becomes an unsigned byte; in an unchecked context, 'A' + 200 = 265 is stored
        /// as 9.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // Null rows receive the result column's byte sentinel.
                var resNull = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Negative col2 values move the code unit down; for example 'a' (97) + (-32) = 65 gives
        /// 'A'.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // Null rows get the result column's char sentinel.
                var resNull = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// Every int value is exact in double, so the only overflow risk is in the int addition
        /// itself, which happens before this conversion.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // Null rows are written with the result column's double sentinel.
                var resNull = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Double)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// An int sum whose magnitude is above 2^24 can round when converted to float; for example
        /// 16777217 becomes 16777216.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // Null rows get the result column's float sentinel.
                var resNull = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Single)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// The int sum converts exactly to decimal, so any wrap-around can only come from the int
        /// addition that runs first.
        /// </summary>
        internal override void Op(char[] col1, int[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                var col2Null = col2AllowNull ? _columns[1].NullValue.intValue : 0;
                // Null rows receive the result column's decimal sentinel.
                var resNull = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    res[i] = (Decimal)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)(col1[i] + col2[i]);
                }
            }
        }
        /// <summary>
        /// char + short is computed in int and stays between -32768 and 98302, so it cannot
        /// overflow and the Int64 widening is exact; for example 'A' + (short)-5 = 60.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                var col1Null = col1AllowNull ? _columns[0].NullValue.charValue : 0;
                // shortValue and 0 meet in a conditional of type int, and the short in col2[i]
                // widens to int for the comparison.
                var col2Null = col2AllowNull ? _columns[1].NullValue.shortValue : 0;
                // Null rows get the result column's long sentinel.
                var resNull = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    if (col1AllowNull && col1Null == col1[i] || col2AllowNull && col2Null == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    // No overflow can occur on this path, because the int range covers every char
                    // plus short sum.
                    res[i] = (Int64)(col1[i] + col2[i]);
                }
            }
            else
            {
                // Without nulls, every row is summed, even a value that equals a column's
                // sentinel.
                for (var i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int64)(col1[i] + col2[i]);
                }
            }
        }
    }
}
