/*
 * Holds a number as a sign, a run of base-10 or base-16 digit values and a scale, so integers,
 * decimals, doubles and typed digit strings share one form: the value is 0.d1d2…dn times the base
 * raised to _scale. The constructors fill that form from a ulong, a decimal, a double or separate
 * integer, fraction and exponent digit strings, trimming zero digits as they go. Format rewrites
 * _intDigits, _decDigits and _expDigits from the digits for a NumericFieldFormat, rounding first
 * when it keeps fewer digits. GetValue turns the digits back into a boxed value of a requested
 * numeric type. Normalize, Equals, Round and Format change the instance in place, so take a Clone
 * when the original must survive.
 */
using System;
using System.Globalization;
using System.Text;

namespace C1.Win.GaldaZo {
    internal class UniversalNumber {
        /// <summary>
        /// Digit values, most significant first; only the first _digitCount entries count and the
        /// array may be longer. Hex letters are stored as 10 to 15.
        /// </summary>
        internal byte[] _digits;
        internal int _digitCount;
        /// <summary>
        /// Position of the radix point relative to the first digit: the value is 0.d1d2… times 10
        /// (or 16) to this power. Example: digits 1,2 with scale 4 mean 1200; digit 5 with scale -2
        /// means 0.005.
        /// </summary>
        internal int _scale;
        internal bool _isZero;
        internal bool _isNegative;
        internal bool _isHex;
        /// <summary>
        /// Display shift: the string constructor subtracts it from the scale and Format adds it
        /// back. Example: with a shift of 2 the text 50 gives digits 5,0 and scale 0, normalized to
        /// digit 5, which is 0.5.
        /// </summary>
        internal int _scaleShift;
        internal bool _isExpNegative;
        /// <summary>
        /// Text parts of the number, set by the string constructor and rewritten by Format; the
        /// exponent sign is kept apart in _isExpNegative.
        /// </summary>
        internal string _intDigits = "";
        internal string _decDigits = "";
        internal string _expDigits = "";

        private UniversalNumber() {
        }

        /// <summary>
        /// Digits are taken off least significant first and then reversed; arrays of 20 and 16
        /// entries hold the longest ulong in decimal and hex. The scale equals the digit count, so
        /// 1200 becomes digits 1,2 with scale 4 once trailing zeros are trimmed.
        /// </summary>
        internal UniversalNumber(ulong value, bool isNegative, bool isHex) {
            // Zero keeps an empty digit array and ignores isNegative, so it carries no sign from
            // here.
            if (value == 0ul) {
                _isZero = true;
                _digits = new byte[0];
                _isHex = isHex;
                return;
            }
            _isNegative = isNegative;
            if (!isHex) {
                _digits = new byte[20];
                for (; value != 0ul; value /= 10ul) {
                    _digits[_digitCount] = (byte)(value % 10ul);
                    _digitCount++;
                }
            } else {
                _digits = new byte[16];
                _isHex = true;
                for (; value != 0ul; value >>= 4) {
                    _digits[_digitCount] = (byte)(value & 15ul);
                    _digitCount++;
                }
            }
            _scale = _digitCount;
            ReverseDigits();
            TrimTrailingZeros();
        }

        /// <summary>
        /// The custom format yields '.', 29 digits, 'e' and a signed two-digit exponent, so digits
        /// sit at text offsets 1 to 29 and the exponent at 31 to 33. That layout is already the
        /// 0.d1d2… times 10^scale form: 12.5 gives .125000…e+02, that is digits 1,2,5 and scale 2.
        /// </summary>
        internal UniversalNumber(decimal value) {
            if (value == 0.0m) {
                _isZero = true;
                _digits = new byte[0];
                return;
            }
            _digits = new byte[29];
            if (value < 0.0m) {
                _isNegative = true;
                value = -value;
            }
            string text = value.ToString(".00000000000000000000000000000e+00", CultureInfo.InvariantCulture);
            _digitCount = 29;
            for (int i = 0; i < _digitCount; i++) {
                _digits[i] = (byte)(text[i + 1] - '0');
            }
            _scale = int.Parse(text.Substring(31, 3), CultureInfo.InvariantCulture);
            TrimTrailingZeros();
        }

        /// <summary>
        /// Same layout as the decimal constructor, with 17 digits and a three-digit exponent read
        /// from offsets 19 to 22 including its sign.
        /// </summary>
        internal UniversalNumber(double value) {
            if (value == 0d) {
                _isZero = true;
                _digits = new byte[0];
                return;
            }
            _digits = new byte[17];
            if (value < 0d) {
                _isNegative = true;
                value = -value;
            }
            string text = value.ToString(".00000000000000000e+000", CultureInfo.InvariantCulture);
            _digitCount = 17;
            for (int i = 0; i < _digitCount; i++) {
                _digits[i] = (byte)(text[i + 1] - '0');
            }
            _scale = int.Parse(text.Substring(19, 4), CultureInfo.InvariantCulture);
            TrimTrailingZeros();
        }

        /// <summary>
        /// Needed after the ulong-style extraction, which produces digits least significant first.
        /// </summary>
        private void ReverseDigits() {
            for (int left = 0, right = _digitCount - 1; left < right; left++, right--) {
                byte temp = _digits[left];
                _digits[left] = _digits[right];
                _digits[right] = temp;
            }
        }

        /// <summary>
        /// Trailing zero digits add nothing because the scale, not the digit count, fixes the
        /// magnitude; leading zeros are not touched here.
        /// </summary>
        private void TrimTrailingZeros() {
            while (_digitCount > 0 && _digits[_digitCount - 1] == 0) {
                _digitCount--;
            }
        }

        /// <summary>
        /// The scale is the signed exponent plus the integer digit count minus the display shift.
        /// Example: integer 12, fraction 5, exponent 3 gives digits 1,2,5 and scale 5, which is
        /// 12500.
        /// </summary>
        internal UniversalNumber(bool isNegative, string intDigits, string decDigits, string expDigits, bool isExpNegative, bool isHex, int scaleShift) {
            _intDigits = intDigits != null ? intDigits : "";
            _decDigits = decDigits != null ? decDigits : "";
            _expDigits = expDigits != null ? expDigits : "";
            _isExpNegative = isExpNegative;
            _scaleShift = scaleShift;
            _isNegative = isNegative;
            // Hex input uses only the integer text; fraction and exponent text are stored but not
            // turned into digits.
            if (isHex) {
                _isHex = true;
                _digitCount = _intDigits.Length;
                _digits = new byte[_digitCount];
                for (int i = 0; i < _digitCount; i++) {
                    char ch = _intDigits[i];
                    if (ch >= '0' && ch <= '9') {
                        _digits[i] = (byte)(ch - '0');
                    } else if (ch >= 'A' && ch <= 'F') {
                        _digits[i] = (byte)(ch - 'A' + 10);
                    } else {
                        _digits[i] = (byte)(ch - 'a' + 10);
                    }
                }
                _scale = _digitCount - _scaleShift;
            } else {
                _digitCount = _intDigits.Length + _decDigits.Length;
                _digits = new byte[_digitCount];
                int pos = 0;
                for (int i = 0; i < _intDigits.Length; i++, pos++) {
                    _digits[pos] = (byte)(_intDigits[i] - '0');
                }
                for (int i = 0; i < _decDigits.Length; i++, pos++) {
                    _digits[pos] = (byte)(_decDigits[i] - '0');
                }
                if (_expDigits.Length == 0) {
                    _scale = 0;
                } else {
                    _scale = int.Parse(_expDigits, CultureInfo.InvariantCulture);
                    if (_isExpNegative) {
                        _scale = -_scale;
                    }
                }
                _scale += _intDigits.Length - _scaleShift;
            }
            // Normalize strips leading zeros (007 becomes digit 7 with scale 1) and marks an
            // all-zero input as zero.
            Normalize();
        }

        /// <summary>
        /// The digit array is copied and cut to _digitCount, so later in-place changes to either
        /// instance do not reach the other.
        /// </summary>
        internal UniversalNumber Clone() {
            UniversalNumber copy = new UniversalNumber();
            copy._digits = new byte[_digitCount];
            for (int i = 0; i < _digitCount; i++) {
                copy._digits[i] = _digits[i];
            }
            copy._digitCount = _digitCount;
            copy._isZero = _isZero;
            copy._isNegative = _isNegative;
            copy._scale = _scale;
            copy._isHex = _isHex;
            copy._intDigits = _intDigits;
            copy._decDigits = _decDigits;
            copy._expDigits = _expDigits;
            copy._isExpNegative = _isExpNegative;
            copy._scaleShift = _scaleShift;
            return copy;
        }

        /// <summary>
        /// Leading zeros are removed by shifting digits left and lowering the scale by as many
        /// places, which keeps the value. _isZero is set but never cleared here, and the sign is
        /// left as it is.
        /// </summary>
        internal void Normalize() {
            while (_digitCount > 0 && _digits[_digitCount - 1] == 0) {
                _digitCount--;
            }
            int leading = 0;
            while (leading < _digitCount && _digits[leading] == 0) {
                leading++;
            }
            if (leading > 0) {
                for (int i = leading; i < _digitCount; i++) {
                    _digits[i - leading] = _digits[i];
                }
                _scale -= leading;
                _digitCount -= leading;
            }
            if (_digitCount == 0) {
                _isZero = true;
                _scale = 0;
            }
        }

        /// <summary>
        /// Both operands are normalized in place first, so both instances may change. Any two zeros
        /// are equal whatever their sign or base; otherwise base, sign, scale and every digit must
        /// match.
        /// </summary>
        internal bool Equals(UniversalNumber number) {
            Normalize();
            number.Normalize();
            if (_digitCount != number._digitCount) {
                return false;
            }
            if (_isZero && number._isZero) {
                return true;
            }
            if (_isHex ^ number._isHex || _isNegative ^ number._isNegative || _scale != number._scale) {
                return false;
            }
            for (int i = 0; i < _digitCount; i++) {
                if (_digits[i] != number._digits[i]) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Keeps only digits whose place, in display terms (scale plus shift), is at or above
        /// position, rounding half up on the first dropped digit. Callers pass a position with at
        /// least one digit below it, so _digits[_digitCount] lies inside the array. Example: 1.2355
        /// with position -2 keeps 1,2,3, sees 5 and becomes 1,2,4.
        /// </summary>
        private void Round(int position) {
            // The whole number lies below the kept place, so all digits are dropped.
            if (_scale + _scaleShift < position) {
                _digitCount = 0;
                _scale = position - _scaleShift + 1;
            } else {
                _digitCount = _scale + _scaleShift - position;
                if (_digits[_digitCount] < 5) {
                    return;
                }
                // Adds one to the last kept digit, carrying leftwards through nines; it returns as
                // soon as a digit does not wrap.
                for (int i = _digitCount - 1; i >= 0; i--) {
                    _digits[i]++;
                    if (_digits[i] == 10) {
                        _digits[i] = 0;
                    } else {
                        return;
                    }
                }
                // Every kept digit was 9 and wrapped to 0, so digits shift right behind a leading
                // 1, growing count and scale. Example: 9.995 to two places becomes 1,0,0,0 with
                // scale 2, which is 10.00; the trailing zeros stay.
                for (int i = _digitCount - 1; i >= 0; i--) {
                    _digits[i + 1] = _digits[i];
                }
                _digits[0] = 1;
                _digitCount++;
                _scale++;
            }
            if (_digitCount == 0) {
                _isZero = true;
                _isNegative = false;
            }
        }

        /// <summary>
        /// With minExp zero the digits are laid out in fixed-point form, otherwise in scientific
        /// form with minInt digits before the point. It may round, and so change this instance's
        /// digits.
        /// </summary>
        internal void Format(NumericFieldFormat fieldFormat) {
            int minInt = fieldFormat._currentMinInt;
            int minDec = fieldFormat._currentMinDec;
            int maxDec = fieldFormat._currentMaxDec;
            int minExp = fieldFormat._currentMinExp;
            StringBuilder builder = new StringBuilder();
            _intDigits = "";
            _decDigits = "";
            _expDigits = "";
            _isExpNegative = false;
            _scaleShift = fieldFormat._scaleShift;
            int length;
            if (minExp == 0) {
                int index = 0;
                // Digits before the point in display terms; zero or negative for values below one.
                int intLength = _scale + _scaleShift;
                if (_isHex) {
                    // Standard format 'X' gives uppercase hex letters and anything else lowercase;
                    // hex output is not rounded.
                    char letterBase = fieldFormat._stdFormat == 'X' ? 'A' : 'a';
                    for (; index < _digitCount && index < intLength; index++) {
                        if (_digits[index] < 10) {
                            builder.Append((char)('0' + _digits[index]));
                        } else {
                            builder.Append((char)(letterBase + _digits[index] - 10));
                        }
                    }
                } else {
                    // More fraction digits than maxDec: round at that place and recompute, as a
                    // carry can add an integer digit.
                    if (intLength - _digitCount < -maxDec) {
                        Round(-maxDec);
                        intLength = _scale + _scaleShift;
                    }
                    for (; index < _digitCount && index < intLength; index++) {
                        builder.Append((char)('0' + _digits[index]));
                    }
                }
                length = builder.Length;
                // Trailing zeros were trimmed from the digits, so the integer places they stood
                // for are restored: digits 1,2 with intLength 4 print 1200. When no digit fell
                // before the point nothing is written and the minInt padding supplies zeros.
                if (index != 0 && intLength > length) {
                    builder.Append('0', intLength - length);
                    length = intLength;
                }
                if (length < minInt) {
                    builder.Insert(0, new string('0', minInt - length));
                }
                _intDigits = builder.ToString();
                builder.Length = 0;
                // A negative intLength means zeros between the point and the first digit: 0.005
                // has intLength -2 and writes 00 before 5.
                if (intLength < 0) {
                    builder.Append('0', -intLength);
                }
                for (; index < _digitCount; index++) {
                    builder.Append((char)('0' + _digits[index]));
                }
                length = builder.Length;
                // Trailing zeros, including those left by a rounding carry, are dropped but never
                // below minDec; then the text is padded up to minDec.
                if (length > minDec && builder[length - 1] == '0') {
                    do {
                        length--;
                    } while (length > minDec && builder[length - 1] == '0');
                    builder.Length = length;
                }
                if (length < minDec) {
                    builder.Append('0', minDec - length);
                }
                _decDigits = builder.ToString();
                return;
            }
            // Scientific form keeps at most minInt integer digits plus maxDec fraction digits.
            int maxDigits = minInt + maxDec;
            if (_digitCount > maxDigits) {
                Round(_scale + _scaleShift - maxDigits);
            }
            // The second round covers a carry from the first, which adds a leading 1 and one digit
            // too many; the extra digit is then 0, so no further carry. Example: 9.99 with one
            // integer and one fraction digit becomes 1,0,0 with scale 2, then 1,0, giving integer
            // text 1 and exponent 1.
            if (_digitCount > maxDigits) {
                Round(_scale + _scaleShift - maxDigits);
            }
            int pos = 0;
            // The first minInt digits form the integer part, padded with zeros when fewer digits
            // exist.
            for (; pos < _digitCount && pos < minInt; pos++) {
                builder.Append((char)('0' + _digits[pos]));
            }
            length = builder.Length;
            if (length < minInt) {
                builder.Append('0', minInt - length);
            }
            _intDigits = builder.ToString();
            builder.Length = 0;
            for (; pos < _digitCount; pos++) {
                builder.Append((char)('0' + _digits[pos]));
            }
            length = builder.Length;
            if (length > minDec && builder[length - 1] == '0') {
                do {
                    length--;
                } while (length > minDec && builder[length - 1] == '0');
                builder.Length = length;
            }
            if (length < minDec) {
                builder.Append('0', minDec - length);
            }
            _decDigits = builder.ToString();
            // The exponent moves the point from after minInt digits to its real place; a zero
            // value shows exponent 0.
            int exponent = _digitCount > 0 ? _scale + _scaleShift - minInt : 0;
            // The 'd' format pads the magnitude with leading zeros to minExp digits; the sign goes
            // to _isExpNegative instead of the text.
            string exponentFormat = "d" + minExp.ToString(CultureInfo.InvariantCulture);
            if (exponent >= 0) {
                _expDigits = exponent.ToString(exponentFormat, CultureInfo.InvariantCulture);
                return;
            }
            exponent = -exponent;
            _isExpNegative = true;
            _expDigits = exponent.ToString(exponentFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds invariant-culture text and parses it with the target type, except ulong, which is
        /// returned directly. Any type other than decimal, double, float, byte, sbyte, ushort,
        /// short, uint, int and ulong is parsed as long, and Parse throws OverflowException for
        /// values outside the target range.
        /// </summary>
        internal object GetValue(Type dataType) {
            StringBuilder builder = new StringBuilder();
            int remaining;
            if (dataType == typeof(decimal)) {
                if (_isZero) {
                    return decimal.Zero;
                }
                if (_isNegative) {
                    builder.Append('-');
                }
                // The point goes after _scale digits: digits 1,2,5 with scale 2 give 12.5, digits
                // 1,2 with scale 4 give 1200, and digit 5 with scale -2 gives .005.
                remaining = _scale;
                if (remaining <= 0) {
                    builder.Append('.');
                    for (; remaining < 0; remaining++) {
                        builder.Append('0');
                    }
                    for (int i = 0; i < _digitCount; i++) {
                        builder.Append((char)(_digits[i] + '0'));
                    }
                } else {
                    for (int i = 0; i < _digitCount; i++) {
                        if (remaining == 0) {
                            builder.Append('.');
                        }
                        builder.Append((char)(_digits[i] + '0'));
                        remaining--;
                    }
                    for (; remaining > 0; remaining--) {
                        builder.Append('0');
                    }
                }
                return decimal.Parse(builder.ToString(), CultureInfo.InvariantCulture);
            }
            if (dataType == typeof(double) || dataType == typeof(float)) {
                if (_isZero) {
                    if (dataType == typeof(double)) {
                        return 0d;
                    }
                    return 0f;
                }
                if (_isNegative) {
                    builder.Append('-');
                }
                // Floating types take the form directly as mantissa and exponent, so 12.5 becomes
                // .125e2.
                builder.Append('.');
                for (int i = 0; i < _digitCount; i++) {
                    builder.Append((char)(_digits[i] + '0'));
                }
                builder.Append('e');
                builder.Append(_scale.ToString(CultureInfo.InvariantCulture));
                if (dataType == typeof(double)) {
                    return double.Parse(builder.ToString(), CultureInfo.InvariantCulture);
                }
                return float.Parse(builder.ToString(), CultureInfo.InvariantCulture);
            }
            // Integer types keep only digits before the point, so a fraction is dropped, not
            // rounded; places past the last digit are filled by multiplying by the base.
            ulong value = 0ul;
            remaining = _scale;
            if (!_isHex) {
                for (int i = 0; i < _digitCount && remaining > 0; i++) {
                    value = value * 10ul + _digits[i];
                    remaining--;
                }
                for (; remaining > 0; remaining--) {
                    value *= 10ul;
                }
            } else {
                for (int i = 0; i < _digitCount && remaining > 0; i++) {
                    value = (value << 4) + _digits[i];
                    remaining--;
                }
                for (; remaining > 0; remaining--) {
                    value <<= 4;
                }
                // Negative hex values are reworked here before the shared sign-and-parse path
                // below; one too wide for sbyte, short or int goes straight to that type's Parse,
                // which throws OverflowException.
                if (_isNegative) {
                    if (dataType == typeof(sbyte)) {
                        if (value > 255ul) {
                            return sbyte.Parse(value.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                        }
                        value |= 18446744073709551360ul;
                    } else if (dataType == typeof(short)) {
                        if (value > 65535ul) {
                            return short.Parse(value.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                        }
                        value |= 18446744073709486080ul;
                    } else if (dataType == typeof(int)) {
                        if (value > 4294967295ul) {
                            return int.Parse(value.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                        }
                        value |= 18446744069414584320ul;
                    }
                    if (value != 9223372036854775808ul) {
                        value = unchecked((ulong)(-(long)value));
                    }
                }
            }
            // ulong gets the plain magnitude; the sign flag is not applied to it.
            if (dataType == typeof(ulong)) {
                return value;
            }
            // Sign and magnitude are joined as text, so the target type's Parse does the range
            // check.
            if (_isNegative) {
                builder.Append('-');
            }
            builder.Append(value.ToString(CultureInfo.InvariantCulture));
            if (dataType == typeof(byte)) {
                return byte.Parse(builder.ToString(), CultureInfo.InvariantCulture);
            }
            if (dataType == typeof(sbyte)) {
                return sbyte.Parse(builder.ToString(), CultureInfo.InvariantCulture);
            }
            if (dataType == typeof(ushort)) {
                return ushort.Parse(builder.ToString(), CultureInfo.InvariantCulture);
            }
            if (dataType == typeof(short)) {
                return short.Parse(builder.ToString(), CultureInfo.InvariantCulture);
            }
            if (dataType == typeof(uint)) {
                return uint.Parse(builder.ToString(), CultureInfo.InvariantCulture);
            }
            if (dataType == typeof(int)) {
                return int.Parse(builder.ToString(), CultureInfo.InvariantCulture);
            }
            return long.Parse(builder.ToString(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Unsigned types are left unchanged. Decimal-base and zero values only flip the sign flag.
        /// A nonzero hex value is read as a bit pattern, taken as the signed type's width, negated
        /// there and written back as digits, so 0x01 as sbyte becomes 0xFF and the sign flag flips
        /// too; the type's minimum value returns with nothing changed.
        /// </summary>
        internal void Negate(Type dataType) {
            if (dataType == typeof(byte) || dataType == typeof(ushort) || dataType == typeof(uint) || dataType == typeof(ulong)) {
                return;
            }
            if (_isHex && !_isZero) {
                ulong value = 0ul;
                int remaining = _scale;
                for (int i = 0; i < _digitCount && remaining > 0; i++) {
                    value = (value << 4) + _digits[i];
                    remaining--;
                }
                for (; remaining > 0; remaining--) {
                    value <<= 4;
                }
                // unchecked lets the narrowing casts and negation wrap instead of throwing; the
                // MinValue checks stop at the one value whose negation equals itself.
                unchecked {
                    if (dataType == typeof(sbyte)) {
                        sbyte signedByte = (sbyte)(byte)value;
                        if (signedByte == sbyte.MinValue) {
                            return;
                        }
                        value = (byte)(-signedByte);
                    } else if (dataType == typeof(short)) {
                        short signedShort = (short)(ushort)value;
                        if (signedShort == short.MinValue) {
                            return;
                        }
                        value = (ushort)(-signedShort);
                    } else if (dataType == typeof(int)) {
                        int signedInt = (int)(uint)value;
                        if (signedInt == int.MinValue) {
                            return;
                        }
                        value = (uint)(-signedInt);
                    } else if (dataType == typeof(long)) {
                        long signedLong = (long)value;
                        if (signedLong == long.MinValue) {
                            return;
                        }
                        value = (ulong)(-signedLong);
                    }
                }
                // Digits are rebuilt as in the ulong constructor: least significant first, then
                // reversed and trimmed.
                _digitCount = 0;
                _digits = new byte[16];
                for (; value != 0ul; value >>= 4) {
                    _digits[_digitCount] = (byte)(value & 15ul);
                    _digitCount++;
                }
                _scale = _digitCount;
                ReverseDigits();
                TrimTrailingZeros();
            }
            _isNegative = !_isNegative;
        }
    }
}
