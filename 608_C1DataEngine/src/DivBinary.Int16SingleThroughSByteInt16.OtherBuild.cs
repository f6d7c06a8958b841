/*
 * Divides two typed column arrays element by element into a third, for first operands of Int16 or
 * SByte and second operands of Single, Decimal, Int64, Int32 or Int16, with one overload per
 * result type. Every overload has the same shape. When _NS is set, it reads the null sentinels
 * from E[0], E[1] and G once, then writes G's sentinel wherever either input holds its own
 * sentinel, and the quotient elsewhere. Otherwise it divides every entry. Both loops run over
 * indices 0 to count-1 and stop early once T reads true, leaving the rest of res unwritten. The
 * overloads differ in how operands are promoted before dividing and how the quotient is converted
 * into res.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Overrides the Divide members of BinaryOperation. The loops index col1, col2 and res
    /// directly, so each array must hold at least count entries or IndexOutOfRangeException is
    /// raised. A count of zero or less writes nothing.
    /// </summary>
    internal class DivBinary : BinaryOperation
    {
        internal override void Divide(Int16[] col1, Single[] col2, char[] res, int count)
        {
            // _NS selects the null-aware loop. The else branch below does no sentinel comparisons
            // at all.
            if (_NS)
            {
                // Sentinels are read once, before the loop, rather than per element. When a side
                // disallows nulls, its value falls back to default and is never compared, because
                // the nullable flag short-circuits the test.
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.SingleValue : default;
                // G supplies the sentinel of the result type, which is written in place of a
                // quotient.
                var val3 = G.NullValue.CharValue;
                // && binds tighter than ||, so the test is (nullable1 and col1 matches) or
                // (nullable2 and col2 matches). A matching row never reaches the division, so a
                // divisor equal to its sentinel, even 0, cannot throw.
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (char)(ushort)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (char)(ushort)(col1[index] / col2[index]);
        }
        /// <summary>
        /// The quotient is computed in float precision and only then widened. So 1 / 3f gives
        /// 0.33333334f, and res holds about 0.3333333432674408, not the double value of 1/3.
        /// </summary>
        internal override void Divide(Int16[] col1, Single[] col2, double[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.SingleValue : default;
                var val3 = G.NullValue.DoubleValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
        /// <summary>
        /// Float division throughout: 5 / 2f stores 2.5f. A zero divisor stores an infinity or NaN
        /// instead of throwing, so only the sentinel test marks nulls here.
        /// </summary>
        internal override void Divide(Int16[] col1, Single[] col2, Single[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.SingleValue : default;
                var val3 = G.NullValue.SingleValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (float)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (float)(col1[index] / col2[index]);
        }
        /// <summary>
        /// The float quotient is converted explicitly to decimal, which keeps about seven
        /// significant digits, so 1 / 3f stores 0.3333333m. The conversion throws OverflowException
        /// for NaN or infinity, so a zero divisor on a non-null row ends the call with an
        /// exception.
        /// </summary>
        internal override void Divide(Int16[] col1, Single[] col2, Decimal[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.SingleValue : default;
                var val3 = G.NullValue.DecimalValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Decimal)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Decimal)(col1[index] / col2[index]);
        }
        /// <summary>
        /// The Decimal divisor is cast to Int16 first, dropping its fraction toward zero, and
        /// throws OverflowException outside -32768..32767. The division is then integer division in
        /// int, widened to long: 7 / 2.9m becomes 7 / 2 = 3. A divisor strictly between -1 and 1
        /// truncates to 0 and raises DivideByZeroException.
        /// </summary>
        internal override void Divide(Int16[] col1, Decimal[] col2, Int64[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                // Decimal equality compares values, not scale, so a column entry of 2.0m matches a
                // sentinel of 2m.
                var val2 = nullable2 ? E[1].NullValue.DecimalValue : Decimal.Zero;
                var val3 = G.NullValue.Int64Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / (Int16)col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / (Int16)col2[index];
        }
        /// <summary>
        /// Same integer path, with the int quotient stored directly. Integer division truncates
        /// toward zero, so -7 / 2m gives -3.
        /// </summary>
        internal override void Divide(Int16[] col1, Decimal[] col2, Int32[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.DecimalValue : Decimal.Zero;
                var val3 = G.NullValue.Int32Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / (Int16)col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / (Int16)col2[index];
        }
        /// <summary>
        /// The int quotient is cast back to Int16. With an integer divisor of magnitude at least 1,
        /// only -32768 / -1 leaves the Int16 range, and its 32768 wraps to -32768 in an unchecked
        /// context.
        /// </summary>
        internal override void Divide(Int16[] col1, Decimal[] col2, Int16[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.DecimalValue : Decimal.Zero;
                var val3 = G.NullValue.Int16Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Int16)(col1[index] / (Int16)col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Int16)(col1[index] / (Int16)col2[index]);
        }
        /// <summary>
        /// Narrowing to SByte keeps the low eight bits in an unchecked context: 300 / 1m gives 300,
        /// which is stored as 44.
        /// </summary>
        internal override void Divide(Int16[] col1, Decimal[] col2, SByte[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.DecimalValue : Decimal.Zero;
                var val3 = G.NullValue.SByteValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (SByte)(col1[index] / (Int16)col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (SByte)(col1[index] / (Int16)col2[index]);
        }
        /// <summary>
        /// Negative quotients wrap when narrowed to Byte in an unchecked context: -6 / 2m gives -3,
        /// which is stored as 253.
        /// </summary>
        internal override void Divide(Int16[] col1, Decimal[] col2, Byte[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.DecimalValue : Decimal.Zero;
                var val3 = G.NullValue.ByteValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Byte)(col1[index] / (Int16)col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Byte)(col1[index] / (Int16)col2[index]);
        }
        /// <summary>
        /// The int quotient becomes a UTF-16 code unit, so 65 stores 'A'. In an unchecked context,
        /// -3 becomes 65533 (0xFFFD).
        /// </summary>
        internal override void Divide(Int16[] col1, Decimal[] col2, char[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.DecimalValue : Decimal.Zero;
                var val3 = G.NullValue.CharValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (char)(col1[index] / (Int16)col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (char)(col1[index] / (Int16)col2[index]);
        }
        /// <summary>
        /// Division happens in int before widening to double, so 7 / 2m stores 3.0, not 3.5.
        /// </summary>
        internal override void Divide(Int16[] col1, Decimal[] col2, double[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.DecimalValue : Decimal.Zero;
                var val3 = G.NullValue.DoubleValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / (Int16)col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / (Int16)col2[index];
        }
        /// <summary>
        /// As with double, the fraction is lost before conversion: 9 / 4.5m truncates the divisor
        /// to 4 and stores 2f.
        /// </summary>
        internal override void Divide(Int16[] col1, Decimal[] col2, Single[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.DecimalValue : Decimal.Zero;
                var val3 = G.NullValue.SingleValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / (Int16)col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / (Int16)col2[index];
        }
        /// <summary>
        /// The result is an integer-valued decimal, because both the divisor's fraction and the
        /// remainder are dropped: 10 / 3.7m stores 3m.
        /// </summary>
        internal override void Divide(Int16[] col1, Decimal[] col2, Decimal[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.Int16Value : default;
                var val2 = nullable2 ? E[1].NullValue.DecimalValue : Decimal.Zero;
                var val3 = G.NullValue.DecimalValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Decimal)(col1[index] / (Int16)col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Decimal)(col1[index] / (Int16)col2[index]);
        }
        /// <summary>
        /// The SByte is promoted to long and divided in 64-bit integer arithmetic, so -128 / 5L
        /// gives -25 by truncation toward zero. A zero divisor on a row that passes the sentinel
        /// test throws DivideByZeroException.
        /// </summary>
        internal override void Divide(SByte[] col1, Int64[] col2, Int64[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int64Value : 0L;
                var val3 = G.NullValue.Int64Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
        /// <summary>
        /// The dividend lies in -128..127 and a nonzero integer divisor has magnitude at least 1,
        /// so the long quotient lies in -128..128 and the Int32 cast keeps it unchanged.
        /// </summary>
        internal override void Divide(SByte[] col1, Int64[] col2, Int32[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int64Value : 0L;
                var val3 = G.NullValue.Int32Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Int32)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Int32)(col1[index] / col2[index]);
        }
        /// <summary>
        /// By the same bound, quotients stay within -128..128, well inside Int16, so the narrowing
        /// loses nothing.
        /// </summary>
        internal override void Divide(SByte[] col1, Int64[] col2, Int16[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int64Value : 0L;
                var val3 = G.NullValue.Int16Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Int16)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Int16)(col1[index] / col2[index]);
        }
        /// <summary>
        /// Only -128 / -1 escapes the SByte range: its 128 wraps to -128 in an unchecked context.
        /// Every other quotient fits.
        /// </summary>
        internal override void Divide(SByte[] col1, Int64[] col2, SByte[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int64Value : 0L;
                var val3 = G.NullValue.SByteValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (SByte)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (SByte)(col1[index] / col2[index]);
        }
        /// <summary>
        /// Negative quotients wrap modulo 256 in an unchecked context, so -5 / 1L stores 251.
        /// Non-negative quotients up to 128 are stored unchanged.
        /// </summary>
        internal override void Divide(SByte[] col1, Int64[] col2, Byte[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int64Value : 0L;
                var val3 = G.NullValue.ByteValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Byte)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Byte)(col1[index] / col2[index]);
        }
        /// <summary>
        /// Non-negative quotients map directly to code units 0..128. A negative one wraps in an
        /// unchecked context, so -5 / 1L stores 65531.
        /// </summary>
        internal override void Divide(SByte[] col1, Int64[] col2, char[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int64Value : 0L;
                var val3 = G.NullValue.CharValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (char)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (char)(col1[index] / col2[index]);
        }
        /// <summary>
        /// The long quotient is truncated before widening, so 7 / 2L stores 3.0.
        /// </summary>
        internal override void Divide(SByte[] col1, Int64[] col2, double[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int64Value : 0L;
                var val3 = G.NullValue.DoubleValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
        /// <summary>
        /// As for double, -9 / 4L stores -2f, because the long division truncates toward zero
        /// before the conversion to float.
        /// </summary>
        internal override void Divide(SByte[] col1, Int64[] col2, Single[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int64Value : 0L;
                var val3 = G.NullValue.SingleValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
        /// <summary>
        /// The long quotient converts exactly to decimal, so 100 / 7L stores 14m with no fractional
        /// part.
        /// </summary>
        internal override void Divide(SByte[] col1, Int64[] col2, Decimal[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int64Value : 0L;
                var val3 = G.NullValue.DecimalValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Decimal)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Decimal)(col1[index] / col2[index]);
        }
        /// <summary>
        /// Here both operands are promoted only to int, and the int quotient is widened to long:
        /// 127 / -2 gives -63.
        /// </summary>
        internal override void Divide(SByte[] col1, Int32[] col2, Int64[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int32Value : 0;
                var val3 = G.NullValue.Int64Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
        /// <summary>
        /// The int quotient is stored as is. A zero divisor on a row that passes the sentinel test
        /// throws DivideByZeroException.
        /// </summary>
        internal override void Divide(SByte[] col1, Int32[] col2, Int32[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int32Value : 0;
                var val3 = G.NullValue.Int32Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
        /// <summary>
        /// The int quotient is narrowed to Int16. With a dividend in -128..127, its magnitude never
        /// exceeds 128, so nothing is lost.
        /// </summary>
        internal override void Divide(SByte[] col1, Int32[] col2, Int16[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int32Value : 0;
                var val3 = G.NullValue.Int16Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Int16)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Int16)(col1[index] / col2[index]);
        }
        /// <summary>
        /// -128 / -1 gives 128, which wraps to -128 in an unchecked context. All other quotients
        /// fit in SByte.
        /// </summary>
        internal override void Divide(SByte[] col1, Int32[] col2, SByte[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int32Value : 0;
                var val3 = G.NullValue.SByteValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (SByte)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (SByte)(col1[index] / col2[index]);
        }
        /// <summary>
        /// -100 / 3 gives -33, which becomes 223 when narrowed to Byte in an unchecked context.
        /// </summary>
        internal override void Divide(SByte[] col1, Int32[] col2, Byte[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int32Value : 0;
                var val3 = G.NullValue.ByteValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Byte)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Byte)(col1[index] / col2[index]);
        }
        /// <summary>
        /// 100 / 2 stores code unit 50, the character '2'. Negative quotients wrap to values near
        /// 65535 in an unchecked context.
        /// </summary>
        internal override void Divide(SByte[] col1, Int32[] col2, char[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int32Value : 0;
                var val3 = G.NullValue.CharValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (char)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (char)(col1[index] / col2[index]);
        }
        /// <summary>
        /// Integer division precedes widening, so 1 / 2 stores 0.0.
        /// </summary>
        internal override void Divide(SByte[] col1, Int32[] col2, double[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int32Value : 0;
                var val3 = G.NullValue.DoubleValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
        /// <summary>
        /// Likewise, -7 / 2 truncates toward zero and stores -3f.
        /// </summary>
        internal override void Divide(SByte[] col1, Int32[] col2, Single[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int32Value : 0;
                var val3 = G.NullValue.SingleValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
        /// <summary>
        /// The int quotient converts exactly to decimal, so 120 / 7 stores 17m.
        /// </summary>
        internal override void Divide(SByte[] col1, Int32[] col2, Decimal[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int32Value : 0;
                var val3 = G.NullValue.DecimalValue;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = (Decimal)(col1[index] / col2[index]);
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = (Decimal)(col1[index] / col2[index]);
        }
        /// <summary>
        /// Both SByte and Int16 are promoted to int before dividing, and the int quotient is
        /// widened to long, so 100 / 30 stores 3L.
        /// </summary>
        internal override void Divide(SByte[] col1, Int16[] col2, Int64[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int16Value : (Int16)0;
                var val3 = G.NullValue.Int64Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
        /// <summary>
        /// Stored directly from the int division. When _NS is clear, no sentinel test runs, so a
        /// zero Int16 divisor throws DivideByZeroException.
        /// </summary>
        internal override void Divide(SByte[] col1, Int16[] col2, Int32[] res, int count)
        {
            if (_NS)
            {
                var nullable1 = E[0].AllowNull;
                var nullable2 = E[1].AllowNull;
                var val1 = nullable1 ? E[0].NullValue.SByteValue : default;
                var val2 = nullable2 ? E[1].NullValue.Int16Value : (Int16)0;
                var val3 = G.NullValue.Int32Value;
                for (var index = 0; index < count && !T; ++index)
                    if (nullable1 && val1 == col1[index] || nullable2 && val2 == col2[index])
                        res[index] = val3;
                    else
                        res[index] = col1[index] / col2[index];
            }
            else
                for (var index = 0; index < count && !T; ++index)
                    res[index] = col1[index] / col2[index];
        }
    }
}
