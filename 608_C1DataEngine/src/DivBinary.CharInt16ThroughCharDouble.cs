using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine {
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class DivBinary : BinaryOperation {
        #region methods
        /// <summary>
        /// char and short both promote to int, and col1 is never negative, so the quotient always
        /// fits in int. A negative divisor truncates toward zero: 100 / -3 = -33. A non-null zero
        /// divisor throws DivideByZeroException; rows before it keep their results and later rows
        /// are not written. After cancellation, the remaining rows keep whatever res already held.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, int[] res, int count) {
            // When _allowNull is false, no marker is consulted and every row is divided, even one
            // equal to a column's NullValue. In both branches count must not exceed the length of
            // col1, col2 or res.
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                // The default value is only a placeholder for a column that disallows null. The &&
                // in the loop stops it from ever being compared.
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.shortValue : default(short);
                // Each overload reads the NullValue slot that matches its own res element type.
                var nullValue = _resultColumn.NullValue.intValue;
                // && binds tighter than ||, so a row is null when column 1 allows null and matches
                // its marker, or when column 2 allows null and matches its marker. Null rows are
                // written without dividing, so a divisor holding its column's null marker never
                // reaches the division.
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }
#endif

        /// <summary>
        /// The int quotient is narrowed to short. In an unchecked context, values above 32767 wrap:
        /// 40000 / 1 stores -25536.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, short[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (short)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (short)(col1[i] / col2[i]); } }
        }
#endif

        /// <summary>
        /// Only quotients from -128 to 127 survive narrowing to sbyte unchanged. In an unchecked
        /// context, 200 / 1 stores -56.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (sbyte)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (sbyte)(col1[i] / col2[i]); } }
        }
#endif

        /// <summary>
        /// A negative short divisor gives a negative quotient, which wraps in byte: 10 / -1 stores
        /// 246.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, byte[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (byte)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (byte)(col1[i] / col2[i]); } }
        }
#endif

        /// <summary>
        /// Negative quotients wrap in char as well: 10 / -1 stores 65526.
        /// </summary>
#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, char[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (char)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (char)(col1[i] / col2[i]); } }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, double[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.doubleValue;
                // Both operands are integers, so C# divides as int and truncates toward zero
                // before widening to double. For example, 7 / 2 stores 3.0, not 3.5.
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }
#endif

#if REPEATED_MEMBER
        internal override void Op(char[] col1, short[] col2, float[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.floatValue;
                // As in the double overload, the quotient is an int before it becomes float, so 7
                // / 2 stores 3f.
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }
#endif

        internal override void Op(char[] col1, short[] col2, decimal[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.shortValue : default(short);
                var nullValue = _resultColumn.NullValue.decimalValue;
                // The cast applies to the already truncated int quotient, so 7 / 2 stores 3m.
                // Decimal precision does not bring the fraction back.
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (decimal)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (decimal)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// The quotient is computed in int and then widened. char / sbyte stays within -65535 to
        /// 65535, so long always holds it exactly.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, long[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// Truncation is toward zero, so 100 / -3 gives -33, not -34.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, int[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// 65535 / 1 exceeds 32767 and wraps to -1 in short.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, short[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (short)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (short)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// With a sbyte divisor the quotient ranges from -65535 to 65535 before narrowing. For
        /// example, 65535 / -128 = -511, which stores 1.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (sbyte)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (sbyte)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// Quotients above 255 or below 0 wrap in byte: 300 / 1 stores 44.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (byte)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (byte)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// A negative quotient wraps to a high code unit: -1 stores 65535.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, char[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (char)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (char)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// The quotient is again an integer, so 5 / -2 stores -2.0 and the fraction is truncated
        /// toward zero.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, double[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// The quotient is integer, so 1 / 3 stores 0f.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, float[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// The quotient is integer, so 1 / 3 stores 0m.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.sbyteValue : default(sbyte);
                var nullValue = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (decimal)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (decimal)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// A byte divisor is never negative, so every non-null quotient in the char / byte
        /// overloads lies between 0 and 65535. Only a zero divisor can throw.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, long[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// This range fits int, so the stored value always equals the quotient.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, int[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// Quotients above 32767 wrap in short: 65535 / 1 stores -1.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, short[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (short)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (short)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// 255 / 2 = 127 still fits sbyte, but 256 / 2 = 128 wraps to -128.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (sbyte)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (sbyte)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// Quotients from 256 up wrap in byte: 256 / 1 stores 0.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, byte[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (byte)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (byte)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// Both operands are non-negative and the quotient never exceeds col1, so the char result
        /// never wraps.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, char[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (char)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (char)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// The result is double, but the division still happens in int. A non-null zero in col2
        /// therefore throws DivideByZeroException instead of producing infinity.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, double[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// The quotient is integer, so 9 / 4 stores 2f.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, float[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// The quotient is integer, so 9 / 4 stores 2m.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, decimal[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.byteValue : default(byte);
                var nullValue = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (decimal)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (decimal)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// Both chars promote to int, and the quotient lies between 0 and 65535. It always fits
        /// long, and only a zero divisor throws.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, long[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.longValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// This range fits int exactly.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, int[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.intValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// Quotients above 32767 wrap in short: 50000 / 1 stores -15536.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, short[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.shortValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (short)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (short)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// Quotients above 127 wrap in sbyte: 130 / 1 stores -126.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, sbyte[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.sbyteValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (sbyte)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (sbyte)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// Quotients above 255 wrap in byte: 300 / 1 stores 44.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, byte[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.byteValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (byte)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (byte)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// The quotient never exceeds col1, so it always fits char: 65535 / 2 stores 32767.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, char[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.charValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (char)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (char)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// This is still int division: 65535 / 2 stores 32767.0, not 32767.5.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, double[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.doubleValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// This is still int division, so 1 / 2 stores 0f.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, float[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.floatValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = col1[i] / col2[i]; } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = col1[i] / col2[i]; } }
        }

        /// <summary>
        /// This is still int division, so 1 / 2 stores 0m.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, decimal[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.charValue : default(char);
                var nullValue = _resultColumn.NullValue.decimalValue;
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (decimal)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (decimal)(col1[i] / col2[i]); } }
        }

        /// <summary>
        /// The divisor is double, so this overload never throws on a zero divisor. Null rows still
        /// take priority over the division.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, long[] res, int count) {
            if (_allowNull) {
                var nullValue1 = _columns[0].AllowNull;
                var nullValue2 = _columns[1].AllowNull;
                var nullCheck1 = nullValue1 ? _columns[0].NullValue.charValue : default(char);
                // The marker test uses double ==, so a row matches only on exact numeric equality.
                // A NaN marker matches no row, because NaN compares unequal to itself.
                var nullCheck2 = nullValue2 ? _columns[1].NullValue.doubleValue : default(double);
                var nullValue = _resultColumn.NullValue.longValue;
                // This is the only overload with a double divisor, so col1 is widened and the
                // division is floating point. For example, 7 / 2.0 is 3.5, and the cast to long
                // truncates it to 3. A zero divisor here gives infinity or NaN rather than an
                // exception.
                for (var i = 0; i < count && !_cancelled; ++i) { if (nullValue1 && nullCheck1 == col1[i] || nullValue2 && nullCheck2 == col2[i]) { res[i] = nullValue; } else { res[i] = (long)(col1[i] / col2[i]); } }
            } else { for (var i = 0; i < count && !_cancelled; ++i) { res[i] = (long)(col1[i] / col2[i]); } }
        }
        #endregion

    }
}
