using System;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
#pragma warning disable CS0618 // Type or member is obsolete
    partial class SubtractBinary : BinaryOperation
#pragma warning restore CS0618 // Type or member is obsolete
    {
        internal override void Op(Int32[] col1, Int64[] col2, Char[] res, int count)
        {
            // _allowNull is read once, so the choice between the marker-testing loop and the plain
            // loop holds for the whole call.
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                // When the first column does not allow null, this zero only gives the local a
                // value. The AllowNull test short-circuits before any comparison, so a real 0 is
                // never taken for null.
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                // The second column's marker is compared as an Int64, so it may lie outside the
                // Int32 range of the first column.
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : new Int64();
                // The result marker is read without checking the result column's AllowNull. All
                // three markers are read once, before the loop.
                var resNullValue = _resultColumn.NullValue.charValue;

                // Cancellation is checked before every row. Once it is set, rows from that index
                // on keep whatever res held before, leaving a partly filled result. A count of
                // zero or less writes nothing; input or result arrays shorter than count throw
                // IndexOutOfRangeException.
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    // The marker test runs before the subtraction, so a marker in either input
                    // never enters the arithmetic. The row gets the result column's own marker
                    // rather than a difference computed from a marker.
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Char)(col1[j] - col2[j]);
                }
            }
            else
            {
                // No row is tested on this path, so a value equal to an input's null marker is
                // subtracted like any other number.
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    // The conversion matches the null-aware branch, so non-null rows get identical
                    // values on both paths.
                    res[j] = (Char)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Every Int32 fits a Double exactly, but a 64-bit difference may not. Magnitudes above
        /// 9,007,199,254,740,992 (2^53) round to the nearest representable Double.
        /// </summary>
        internal override void Op(Int32[] col1, Int64[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : new Int64();
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    // A row is null when either input holds its own column's marker; each marker
                    // is compared in its column's type, Int32 and Int64.
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Double)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Double)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Single holds whole numbers exactly only up to 16,777,216 (2^24), so a difference of
        /// 16,777,217 is stored as 16,777,216.
        /// </summary>
        internal override void Op(Int32[] col1, Int64[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : new Int64();
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Single)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Single)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Int32 minus Int64 is computed in 64-bit arithmetic, and every Int64 converts to Decimal
        /// exactly. The only loss is a wrap in the subtraction itself: in an unchecked context, 0 -
        /// Int64.MinValue yields Int64.MinValue.
        /// </summary>
        internal override void Op(Int32[] col1, Int64[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : new Int64();
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Both inputs are Int32, so the subtraction runs in 32-bit arithmetic and only the
        /// finished difference is widened. The cast to Int64 cannot recover an overflow: in an
        /// unchecked context, -2147483648 - 1 stores 2147483647, not -2147483649.
        /// </summary>
        internal override void Op(Int32[] col1, Int32[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : new Int32();
                var resNullValue = _resultColumn.NullValue.longValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    // The same 32-bit wrap happens here before widening: 2147483647 - (-1) becomes
                    // -2147483648.
                    res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The inputs and the result share one width, so an out-of-range difference wraps: in an
        /// unchecked context, -2147483648 - 1 stores 2147483647.
        /// </summary>
        internal override void Op(Int32[] col1, Int32[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : new Int32();
                var resNullValue = _resultColumn.NullValue.intValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The 32-bit difference is cut to its low 16 bits: 40000 - 0 stores -25536, and -40000
        /// stores 25536.
        /// </summary>
        internal override void Op(Int32[] col1, Int32[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : new Int32();
                var resNullValue = _resultColumn.NullValue.shortValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Only the low 8 bits survive, read as signed: 200 - 0 stores -56, and -129 stores 127.
        /// </summary>
        internal override void Op(Int32[] col1, Int32[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : new Int32();
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Negative differences wrap into 0..255: 3 - 5 stores 254.
        /// </summary>
        internal override void Op(Int32[] col1, Int32[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : new Int32();
                var resNullValue = _resultColumn.NullValue.byteValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Byte)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Byte)(col1[j] - col2[j]);
                }
            }
        }

        internal override void Op(Int32[] col1, Int32[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : new Int32();
                var resNullValue = _resultColumn.NullValue.charValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Char)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Char)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Every Int32 converts to Double exactly, so the only error is a wrap in the 32-bit
        /// subtraction: 2147483647 - (-1) stores -2147483648.0.
        /// </summary>
        internal override void Op(Int32[] col1, Int32[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : new Int32();
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Double)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Double)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Large 32-bit differences lose low bits: 2147483647 - 0 is stored as 2147483648, the
        /// nearest Single.
        /// </summary>
        internal override void Op(Int32[] col1, Int32[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : new Int32();
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Single)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Single)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Decimal represents every Int32 exactly, so any error comes from the 32-bit subtraction
        /// wrapping before the conversion.
        /// </summary>
        internal override void Op(Int32[] col1, Int32[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : new Int32();
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The Int16 operand is widened to Int32, not to Int64, so the subtraction still wraps at
        /// 32 bits. -2147483648 - 1 stores 2147483647 even though the result is 64-bit.
        /// </summary>
        internal override void Op(Int32[] col1, Int16[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : new Int16();
                var resNullValue = _resultColumn.NullValue.longValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The Int16 operand widens to Int32, and only differences past the ends of the Int32 range
        /// wrap.
        /// </summary>
        internal override void Op(Int32[] col1, Int16[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : new Int16();
                var resNullValue = _resultColumn.NullValue.intValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Only the low 16 bits are kept, although the right operand is itself an Int16: 100000 - 0
        /// stores -31072.
        /// </summary>
        internal override void Op(Int32[] col1, Int16[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : new Int16();
                var resNullValue = _resultColumn.NullValue.shortValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The low 8 bits are kept as signed: 300 - 0 stores 44, and 0 - 200 stores 56.
        /// </summary>
        internal override void Op(Int32[] col1, Int16[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : new Int16();
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Negative differences wrap into 0..255: 0 - 1 stores 255.
        /// </summary>
        internal override void Op(Int32[] col1, Int16[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : new Int16();
                var resNullValue = _resultColumn.NullValue.byteValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Byte)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Byte)(col1[j] - col2[j]);
                }
            }
        }

        internal override void Op(Int32[] col1, Int16[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : new Int16();
                var resNullValue = _resultColumn.NullValue.charValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Char)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Char)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Double represents every 32-bit difference exactly; at the ends of the Int32 range it
        /// carries the wrapped value.
        /// </summary>
        internal override void Op(Int32[] col1, Int16[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : new Int16();
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Double)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Double)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Above 2^24 not every whole number is a Single: 16,777,217 - 0 is stored as 16,777,216.
        /// </summary>
        internal override void Op(Int32[] col1, Int16[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : new Int16();
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Single)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Single)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The 32-bit difference converts to Decimal exactly.
        /// </summary>
        internal override void Op(Int32[] col1, Int16[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : new Int16();
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The SByte operand (-128..127) is widened to Int32 and subtracted in 32 bits. 2147483647
        /// - (-1) stores -2147483648, not 2147483648.
        /// </summary>
        internal override void Op(Int32[] col1, SByte[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : new SByte();
                var resNullValue = _resultColumn.NullValue.longValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// At the ends of the Int32 range the difference wraps: -2147483648 - 127 stores
        /// 2147483521.
        /// </summary>
        internal override void Op(Int32[] col1, SByte[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : new SByte();
                var resNullValue = _resultColumn.NullValue.intValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The low 16 bits are kept: 40000 - (-1) = 40001 stores -25535.
        /// </summary>
        internal override void Op(Int32[] col1, SByte[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : new SByte();
                var resNullValue = _resultColumn.NullValue.shortValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// A difference of two SByte-sized values can still overflow SByte: 0 - (-128) = 128 stores
        /// -128.
        /// </summary>
        internal override void Op(Int32[] col1, SByte[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : new SByte();
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Negative differences wrap into 0..255: 0 - 1 stores 255, while 127 - (-128) = 255 fits.
        /// </summary>
        internal override void Op(Int32[] col1, SByte[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : new SByte();
                var resNullValue = _resultColumn.NullValue.byteValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Byte)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Byte)(col1[j] - col2[j]);
                }
            }
        }

        internal override void Op(Int32[] col1, SByte[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : new SByte();
                var resNullValue = _resultColumn.NullValue.charValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Char)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Char)(col1[j] - col2[j]);
                }
            }
        }

        internal override void Op(Int32[] col1, SByte[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : new SByte();
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Double)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Double)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// 2147483647 - 0 is stored as 2147483648, the nearest Single.
        /// </summary>
        internal override void Op(Int32[] col1, SByte[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : new SByte();
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Single)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Single)(col1[j] - col2[j]);
                }
            }
        }

        internal override void Op(Int32[] col1, SByte[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : new SByte();
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The Byte operand (0..255) is widened to Int32 and subtracted in 32 bits. In an unchecked
        /// context, -2147483648 - 255 stores 2147483393 even in this 64-bit result.
        /// </summary>
        internal override void Op(Int32[] col1, Byte[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : new Byte();
                var resNullValue = _resultColumn.NullValue.longValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The Byte operand only lowers the value, so wrapping happens only near Int32.MinValue:
        /// -2147483648 - 1 stores 2147483647.
        /// </summary>
        internal override void Op(Int32[] col1, Byte[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : new Byte();
                var resNullValue = _resultColumn.NullValue.intValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The low 16 bits are kept: 33000 - 0 stores -32536, while 0 - 255 = -255 fits.
        /// </summary>
        internal override void Op(Int32[] col1, Byte[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : new Byte();
                var resNullValue = _resultColumn.NullValue.shortValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The low 8 bits are kept as signed: 0 - 129 = -129 stores 127.
        /// </summary>
        internal override void Op(Int32[] col1, Byte[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : new Byte();
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Two Byte-sized inputs still wrap on a negative difference: 10 - 20 stores 246.
        /// </summary>
        internal override void Op(Int32[] col1, Byte[] col2, Byte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : new Byte();
                var resNullValue = _resultColumn.NullValue.byteValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Byte)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Byte)(col1[j] - col2[j]);
                }
            }
        }

        internal override void Op(Int32[] col1, Byte[] col2, Char[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : new Byte();
                var resNullValue = _resultColumn.NullValue.charValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Char)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Char)(col1[j] - col2[j]);
                }
            }
        }

        internal override void Op(Int32[] col1, Byte[] col2, Double[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : new Byte();
                var resNullValue = _resultColumn.NullValue.doubleValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Double)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Double)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// Differences past 16,777,216 (2^24) may round when stored as Single.
        /// </summary>
        internal override void Op(Int32[] col1, Byte[] col2, Single[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : new Byte();
                var resNullValue = _resultColumn.NullValue.floatValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Single)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Single)(col1[j] - col2[j]);
                }
            }
        }

        internal override void Op(Int32[] col1, Byte[] col2, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : new Byte();
                var resNullValue = _resultColumn.NullValue.decimalValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Decimal)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The Char operand enters as its UTF-16 code unit (0..65535) widened to Int32, so 100 -
        /// 'A' is 100 - 65 = 35. The 32-bit subtraction can still wrap: -2147483648 - 'A' stores
        /// 2147483583.
        /// </summary>
        internal override void Op(Int32[] col1, Char[] col2, Int64[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                // The placeholder here is '\0'. It is compared only when the second column allows
                // null, so a real '\0' in a non-nullable column is subtracted as 0.
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : new Char();
                var resNullValue = _resultColumn.NullValue.longValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int64)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The Char code unit only lowers the value, so wrapping happens only near Int32.MinValue.
        /// </summary>
        internal override void Op(Int32[] col1, Char[] col2, Int32[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : new Char();
                var resNullValue = _resultColumn.NullValue.intValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int32)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The low 16 bits are kept: 0 - 65535 = -65535 stores 1.
        /// </summary>
        internal override void Op(Int32[] col1, Char[] col2, Int16[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : new Char();
                var resNullValue = _resultColumn.NullValue.shortValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (Int16)(col1[j] - col2[j]);
                }
            }
        }

        /// <summary>
        /// The low 8 bits are kept as signed: 1000 - 0 stores -24, while 0 - 'A' = -65 fits.
        /// </summary>
        internal override void Op(Int32[] col1, Char[] col2, SByte[] res, int count)
        {
            if (_allowNull)
            {
                var col1AllowNull = _columns[0].AllowNull;
                var col2AllowNull = _columns[1].AllowNull;
                var col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : new Int32();
                var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : new Char();
                var resNullValue = _resultColumn.NullValue.sbyteValue;

                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    if ((col1AllowNull && col1NullValue == col1[j]) || (col2AllowNull && col2NullValue == col2[j]))
                        res[j] = resNullValue;
                    else
                        res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
            else
            {
                for (int j = 0; j < count && !_cancelled; ++j)
                {
                    res[j] = (SByte)(col1[j] - col2[j]);
                }
            }
        }
    }
}
