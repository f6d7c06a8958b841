/*
 * Computes, row by row over a batch, the remainder of one input column divided in turn by each
 * later input column, for every pairing of nine input element types with nine result element
 * types. Each Op overload starts a row from the first column's value, applies % with each
 * following column from left to right, and stores the result in res. When the _allowNull flag is
 * set, a row whose value in any null-allowing input column equals that column's NullValue sentinel
 * gets the result column's sentinel instead, and no arithmetic runs for it. Operands are first
 * converted to the result element type, so the type of res decides whether integer, floating-point
 * or decimal remainder rules apply, and whether out-of-range values wrap or throw.
 */
using SmartAssembly.Attributes;

namespace C1.DataEngine {
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    class Mod : Operation {
        /// <summary>
        /// Passes the input columns and result column to the base constructor unchanged, then sets
        /// _name to "Mod" as the label this operation carries.
        /// </summary>
        public Mod(ColumnImpl[] columns, string resultColumn)
            : base(columns, resultColumn) {
            this._name = "Mod";
        }

        /// <summary>
        /// Parameterless form; it also sets _name, so an instance is named "Mod" whichever
        /// constructor is used, while its columns are left to the base parameterless constructor.
        /// </summary>
        public Mod()
            : base() {
            this._name = "Mod";
        }

        /// <summary>
        /// Long inputs, long result: no conversion is needed, so the remainder is plain 64-bit
        /// integer arithmetic. values[j] must line up with _columns[j], values needs at least one
        /// array, and every values[j] and res must hold at least count entries; with count 0
        /// nothing is written.
        /// </summary>
        internal override void Op(long[][] values, long[] res, int count) {
            // _allowNull selects between the sentinel-checking loop and the plain loop below; when
            // it is false, a sentinel value stored in an input is treated as an ordinary number.
            if (this._allowNull) {
                // The result column's sentinel is read once per call and written for each row that
                // contains a null input.
                long nullres = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    // Every input column is scanned for this row; the first null found decides the
                    // row, and break skips the remaining columns.
                    for (int j = 0; j < values.Length; j++) {
                        // A column counts as null here when it allows nulls and its stored value
                        // equals its own sentinel; the same value in a column whose AllowNull is
                        // false still takes part in the arithmetic.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.longValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    // found carries the inner scan's outcome out so the arithmetic can be skipped;
                    // without continue, the null marker just written would be overwritten by a
                    // remainder computed from sentinel values.
                    if (found) {
                        continue;
                    }

                    // Seed with the first column, then fold the rest left to right: for 17, 5, 3
                    // the row becomes 17 % 5 = 2, then 2 % 3 = 2. With a single column the result
                    // is that column's value unchanged.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        // The remainder takes the sign of the dividend, so -17 % 5 gives -2 and 17
                        // % -5 gives 2; a zero divisor throws DivideByZeroException, leaving
                        // earlier rows written and later rows untouched.
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                // Same fold without any null test, used when _allowNull is false.
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Long inputs, int result: sentinels are compared as longs against NullValue.longValue,
        /// while the arithmetic runs on int after each operand is narrowed.
        /// </summary>
        internal override void Op(long[][] values, int[] res, int count) {
            if (this._allowNull) {
                int nullres = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.longValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Each long is narrowed to int before the remainder, keeping its low 32 bits:
                    // 4294967303 becomes 7, and a divisor of 4294967296 becomes 0, which throws
                    // DivideByZeroException.
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (int)values[j][i];
                    }
                }
            }
            else {
                // The same narrowing applies on this path; with no sentinel check, a stored long
                // sentinel is narrowed and used as an operand like any other value.
                for (int i = 0; i < count; i++) {
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (int)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Long inputs, short result: null detection still uses each input column's long sentinel,
        /// and the row's null marker is the result column's shortValue.
        /// </summary>
        internal override void Op(long[][] values, short[] res, int count) {
            if (this._allowNull) {
                short nullres = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.longValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Narrowing keeps the low 16 bits, so 65543 becomes 7; %= then evaluates the
                    // short operands as int and narrows the remainder back, which fits because its
                    // magnitude is below the divisor's.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Long inputs, sbyte result: the same null scan against the long sentinels, with the
        /// result column's sbyteValue written for null rows.
        /// </summary>
        internal override void Op(long[][] values, sbyte[] res, int count) {
            if (this._allowNull) {
                sbyte nullres = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.longValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Only the low 8 bits survive the cast, so 263 becomes 7 and 200 becomes -56;
                    // the remainder is then signed and follows the narrowed dividend's sign.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Long inputs, byte result: null rows receive the result column's byteValue; other rows
        /// take an unsigned 8-bit remainder of the narrowed operands.
        /// </summary>
        internal override void Op(long[][] values, byte[] res, int count) {
            if (this._allowNull) {
                byte nullres = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.longValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Narrowing to byte maps negative inputs to large positive ones, so -1 becomes
                    // 255 and 255 % 7 yields 3 where the long remainder would have been -1.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Long inputs, char result: the remainder is taken on UTF-16 code units, so each operand
        /// is handled as an unsigned 16-bit number.
        /// </summary>
        internal override void Op(long[][] values, char[] res, int count) {
            if (this._allowNull) {
                char nullres = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.longValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // The cast keeps the low 16 bits, so 65601 becomes 65; char % char is computed
                    // as int and narrowed back, and a divisor that narrows to 0 throws
                    // DivideByZeroException.
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Long inputs, double result: each operand is converted to double and the IEEE floating
        /// remainder is used, so a zero divisor yields NaN instead of throwing.
        /// </summary>
        internal override void Op(long[][] values, double[] res, int count) {
            if (this._allowNull) {
                double nullres = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        // Input sentinels are still compared as longs here; only the marker
                        // written for null rows is a double.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.longValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Conversion is exact up to 2^53 in magnitude; beyond that the long may round
                    // before the remainder is taken. For 10 and 4 the row gets 2.0.
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (double)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (double)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Long inputs, float result: operands become float, with its 24-bit significand, before
        /// the floating remainder; null rows get the result column's floatValue.
        /// </summary>
        internal override void Op(long[][] values, float[] res, int count) {
            if (this._allowNull) {
                float nullres = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.longValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Precision loss shows early here: 16777217 converts to 16777216f, so with a
                    // divisor of 2 the row gets 0 rather than 1. A zero divisor gives NaN.
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (float)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (float)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Long inputs, decimal result: every long converts to decimal exactly, so the remainder
        /// matches integer arithmetic but is stored as decimal; null rows get decimalValue.
        /// </summary>
        internal override void Op(long[][] values, decimal[] res, int count) {
            if (this._allowNull) {
                decimal nullres = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.longValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // For -9 and 4 the row becomes -1m; a decimal divisor of zero throws
                    // DivideByZeroException, unlike the floating-point overloads.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Int inputs, long result: operands widen to long implicitly, so no information is lost
        /// before the remainder.
        /// </summary>
        internal override void Op(int[][] values, long[] res, int count) {
            if (this._allowNull) {
                long nullres = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        // The sentinel field read follows the input element type, here intValue,
                        // while nullres follows the result type.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.intValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // In long arithmetic int.MinValue % -1 simply gives 0; zero divisors still
                    // throw DivideByZeroException.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Int inputs, int result: no conversions at all; the sentinel test uses intValue for both
        /// the inputs and the result column.
        /// </summary>
        internal override void Op(int[][] values, int[] res, int count) {
            if (this._allowNull) {
                int nullres = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.intValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Native 32-bit remainder: 23, 7, 3 folds to 23 % 7 = 2, then 2 % 3 = 2, and a
                    // zero in any later column throws DivideByZeroException.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Int inputs, short result: null rows are decided on the int sentinels, then each operand
        /// is narrowed to short for the arithmetic.
        /// </summary>
        internal override void Op(int[][] values, short[] res, int count) {
            if (this._allowNull) {
                short nullres = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.intValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Narrowing keeps 16 bits, so 70000 becomes 4464; the remainder is computed on
                    // those narrowed values, not on the original ints.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Int inputs, sbyte result: null detection on intValue, arithmetic on operands cut down to
        /// signed 8 bits.
        /// </summary>
        internal override void Op(int[][] values, sbyte[] res, int count) {
            if (this._allowNull) {
                sbyte nullres = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.intValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 300 becomes 44 after the cast, so 300 and 7 give 44 % 7 = 2 here, not 300 %
                    // 7 = 6.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Int inputs, byte result: the result column's byteValue marks null rows; the other rows
        /// are reduced to unsigned 8 bits before the remainder.
        /// </summary>
        internal override void Op(int[][] values, byte[] res, int count) {
            if (this._allowNull) {
                byte nullres = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.intValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 260 narrows to 4, so 260 and 3 give 4 % 3 = 1; negative ints wrap, -1
                    // becoming 255.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Int inputs, char result: the remainder is taken on unsigned 16-bit code units, with the
        /// result column's charValue as the null marker.
        /// </summary>
        internal override void Op(int[][] values, char[] res, int count) {
            if (this._allowNull) {
                char nullres = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.intValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // A negative int wraps to a large code unit: -1 becomes 65535, so -1 and 10
                    // give 65535 % 10 = 5.
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Int inputs, double result: ints convert to double exactly and implicitly, so the values
        /// are unchanged and the remainder follows floating-point rules.
        /// </summary>
        internal override void Op(int[][] values, double[] res, int count) {
            if (this._allowNull) {
                double nullres = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.intValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // A zero divisor produces NaN rather than an exception; 9 and 4 give 1.0.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Int inputs, float result: the implicit int-to-float conversion can round magnitudes
        /// above 2^24 before the remainder; null rows get floatValue.
        /// </summary>
        internal override void Op(int[][] values, float[] res, int count) {
            if (this._allowNull) {
                float nullres = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.intValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // With 16777217 and 2 the converted dividend is 16777216f and the row gets 0;
                    // a zero divisor yields NaN.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Int inputs, decimal result: exact conversion followed by a decimal remainder, with
        /// decimalValue as the null marker.
        /// </summary>
        internal override void Op(int[][] values, decimal[] res, int count) {
            if (this._allowNull) {
                decimal nullres = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.intValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -7 and 3 give -1m; a zero divisor throws DivideByZeroException.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short inputs, long result: null detection compares against NullValue.shortValue;
        /// operands widen to long implicitly.
        /// </summary>
        internal override void Op(short[][] values, long[] res, int count) {
            if (this._allowNull) {
                long nullres = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        // Both sides of this test are promoted to int before comparing, so a short
                        // sentinel matches exactly the identical short value.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.shortValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Widening is exact, so the remainder equals the short remainder: -30 and 7
                    // give -2.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short inputs, int result: the same short-sentinel scan, then implicit widening to int
        /// and an int remainder stored as is.
        /// </summary>
        internal override void Op(short[][] values, int[] res, int count) {
            if (this._allowNull) {
                int nullres = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.shortValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // short.MinValue % -1 is evaluated in int here and gives 0; zero divisors
                    // throw DivideByZeroException.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short inputs, short result: the sentinels for inputs and result are both shortValue, and
        /// no explicit casts are needed.
        /// </summary>
        internal override void Op(short[][] values, short[] res, int count) {
            if (this._allowNull) {
                short nullres = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.shortValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // %= on shorts evaluates in int and narrows the result back; the remainder is
                    // smaller in magnitude than its divisor, so it fits: 1000 and 300 give 100.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short inputs, sbyte result: nulls are decided on the short sentinels; the arithmetic
        /// uses the low 8 bits of each short, read as signed.
        /// </summary>
        internal override void Op(short[][] values, sbyte[] res, int count) {
            if (this._allowNull) {
                sbyte nullres = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.shortValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 300 narrows to 44 and 130 to -126, so the row 300, 130 gives 44 % -126 = 44.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short inputs, byte result: null rows get byteValue; other operands are reinterpreted
        /// through their low 8 bits as unsigned.
        /// </summary>
        internal override void Op(short[][] values, byte[] res, int count) {
            if (this._allowNull) {
                byte nullres = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.shortValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -2 becomes 254, so -2 and 10 give 254 % 10 = 4 rather than -2.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short inputs, char result: negative shorts wrap to high code units before the remainder;
        /// null rows receive charValue.
        /// </summary>
        internal override void Op(short[][] values, char[] res, int count) {
            if (this._allowNull) {
                char nullres = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.shortValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -1 becomes 65535 and 1000 stays 1000, giving 535 for that pair.
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short inputs, double result: exact implicit conversion and a floating remainder; the
        /// sentinel test uses shortValue and the null marker is doubleValue.
        /// </summary>
        internal override void Op(short[][] values, double[] res, int count) {
            if (this._allowNull) {
                double nullres = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.shortValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // A zero divisor gives NaN instead of throwing; 7 and -3 give 1.0, the sign
                    // following the dividend.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short inputs, float result: every short fits a float's significand, so conversion is
        /// exact and the floating remainder rule is the one change.
        /// </summary>
        internal override void Op(short[][] values, float[] res, int count) {
            if (this._allowNull) {
                float nullres = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.shortValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -7 and 3 give -1.0f; a zero divisor gives NaN.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short inputs, decimal result: exact conversion, decimal remainder, decimalValue for null
        /// rows.
        /// </summary>
        internal override void Op(short[][] values, decimal[] res, int count) {
            if (this._allowNull) {
                decimal nullres = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.shortValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // The cast widens without loss; 100 and 7 give 2m, and a zero divisor throws
                    // DivideByZeroException.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Signed-byte inputs, long result: the null test compares with NullValue.sbyteValue, and
        /// operands widen implicitly to long.
        /// </summary>
        internal override void Op(sbyte[][] values, long[] res, int count) {
            if (this._allowNull) {
                long nullres = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        // sbyte sentinels compare as numbers, so a null marker of -1 matches a
                        // stored -1.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.sbyteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -100 and 30 give -10, keeping the dividend's sign.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Signed-byte inputs, int result: implicit widening to int; null rows take the result
        /// column's intValue.
        /// </summary>
        internal override void Op(sbyte[][] values, int[] res, int count) {
            if (this._allowNull) {
                int nullres = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.sbyteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -128 and -1 give 0 in int arithmetic; a zero divisor throws
                    // DivideByZeroException.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Signed-byte inputs, short result: widening to short is implicit, and %= evaluates in int
        /// before narrowing back to short.
        /// </summary>
        internal override void Op(sbyte[][] values, short[] res, int count) {
            if (this._allowNull) {
                short nullres = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.sbyteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // For 100 and -7 the row gets 2, since the sign comes from the dividend.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Signed-byte inputs and result: sbyteValue is the sentinel on both sides, and the values
        /// pass through without conversion.
        /// </summary>
        internal override void Op(sbyte[][] values, sbyte[] res, int count) {
            if (this._allowNull) {
                sbyte nullres = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.sbyteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // The remainder is computed in int and narrowed back; -128 and -1 give 0,
                    // which fits, and 127 and 10 give 7.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Signed-byte inputs, byte result: each operand is reinterpreted as unsigned before the
        /// remainder, with byteValue marking null rows.
        /// </summary>
        internal override void Op(sbyte[][] values, byte[] res, int count) {
            if (this._allowNull) {
                byte nullres = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.sbyteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -1 becomes 255, so -1 and 7 give 255 % 7 = 3; a divisor of -1 likewise
                    // becomes 255 rather than acting as minus one.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Signed-byte inputs, char result: negatives wrap to code units near the top of the 16-bit
        /// range before the remainder.
        /// </summary>
        internal override void Op(sbyte[][] values, char[] res, int count) {
            if (this._allowNull) {
                char nullres = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.sbyteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -3 becomes 65533, so -3 and 10 give 3; non-negative values keep their
                    // number.
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Signed-byte inputs, double result: exact implicit conversion; the remainder follows
        /// floating-point rules with doubleValue as the null marker.
        /// </summary>
        internal override void Op(sbyte[][] values, double[] res, int count) {
            if (this._allowNull) {
                double nullres = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.sbyteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -9 and 4 give -1.0; a zero divisor produces NaN rather than an exception.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Signed-byte inputs, float result: values convert exactly, and a zero divisor yields NaN.
        /// </summary>
        internal override void Op(sbyte[][] values, float[] res, int count) {
            if (this._allowNull) {
                float nullres = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.sbyteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 50 and 8 give 2.0f for this row.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Signed-byte inputs, decimal result: exact conversion, decimal remainder, and
        /// DivideByZeroException on a zero divisor.
        /// </summary>
        internal override void Op(sbyte[][] values, decimal[] res, int count) {
            if (this._allowNull) {
                decimal nullres = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.sbyteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -50 and 8 give -2m.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte inputs, long result: the sentinel test uses NullValue.byteValue, and operands widen
        /// to long implicitly.
        /// </summary>
        internal override void Op(byte[][] values, long[] res, int count) {
            if (this._allowNull) {
                long nullres = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        // The comparison is numeric, and the input sentinel is read as byteValue
                        // whatever the result type is.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.byteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Both operands are non-negative, so the row's remainder lies between 0 and
                    // its last divisor minus one: 200 and 30 give 20.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte inputs, int result: implicit widening, with intValue written for null rows.
        /// </summary>
        internal override void Op(byte[][] values, int[] res, int count) {
            if (this._allowNull) {
                int nullres = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.byteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 255 and 16 give 15; a zero in any later column throws DivideByZeroException.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte inputs, short result: bytes widen to short implicitly and %= computes in int before
        /// narrowing back.
        /// </summary>
        internal override void Op(byte[][] values, short[] res, int count) {
            if (this._allowNull) {
                short nullres = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.byteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 250, 100, 7 fold to 250 % 100 = 50, then 50 % 7 = 1.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte inputs, sbyte result: values of 128 and above turn negative when cast, changing
        /// both the sign and the remainder.
        /// </summary>
        internal override void Op(byte[][] values, sbyte[] res, int count) {
            if (this._allowNull) {
                sbyte nullres = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.byteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 200 becomes -56, so 200 and 9 give -56 % 9 = -2 rather than 2.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte inputs and result: byteValue is the sentinel on both sides, and no casts are
        /// written because %= narrows the int result back to byte.
        /// </summary>
        internal override void Op(byte[][] values, byte[] res, int count) {
            if (this._allowNull) {
                byte nullres = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.byteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // The unsigned remainder is below the divisor, so it fits in a byte: 250 and 7
                    // give 5.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte inputs, char result: each byte becomes the code unit with the same number, so the
        /// remainder is unchanged; charValue marks null rows.
        /// </summary>
        internal override void Op(byte[][] values, char[] res, int count) {
            if (this._allowNull) {
                char nullres = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.byteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 200 and 7 give code unit 4; a zero divisor throws DivideByZeroException.
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte inputs, double result: exact implicit conversion and a floating remainder, with
        /// doubleValue for null rows.
        /// </summary>
        internal override void Op(byte[][] values, double[] res, int count) {
            if (this._allowNull) {
                double nullres = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.byteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // A zero divisor yields NaN; 9 and 2 give 1.0.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte inputs, float result: conversion is exact and the remainder follows float rules.
        /// </summary>
        internal override void Op(byte[][] values, float[] res, int count) {
            if (this._allowNull) {
                float nullres = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.byteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 100 and 30 give 10.0f; zero divisors give NaN.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte inputs, decimal result: exact conversion, decimal remainder, decimalValue as the
        /// null marker.
        /// </summary>
        internal override void Op(byte[][] values, decimal[] res, int count) {
            if (this._allowNull) {
                decimal nullres = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.byteValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 100 and 30 give 10m; a zero divisor throws DivideByZeroException.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs, long result: the sentinel test compares code units with
        /// NullValue.charValue, and each code unit widens to long as its number.
        /// </summary>
        internal override void Op(char[][] values, long[] res, int count) {
            if (this._allowNull) {
                long nullres = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        // The char sentinel is matched by code unit, the same 16-bit number the
                        // arithmetic uses.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.charValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Code units 97 and 10 give 7; results are never negative because code units
                    // are unsigned.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs, int result: implicit widening of code units, with intValue written for null
        /// rows.
        /// </summary>
        internal override void Op(char[][] values, int[] res, int count) {
            if (this._allowNull) {
                int nullres = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.charValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 65535 and 256 give 255; a zero code unit as divisor throws
                    // DivideByZeroException.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs, short result: code units above 32767 turn negative when cast to short.
        /// </summary>
        internal override void Op(char[][] values, short[] res, int count) {
            if (this._allowNull) {
                short nullres = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.charValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 65535 becomes -1, so 65535 and 10 give -1 % 10 = -1 instead of 5.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs, sbyte result: the low 8 bits of each code unit are kept and read as signed.
        /// </summary>
        internal override void Op(char[][] values, sbyte[] res, int count) {
            if (this._allowNull) {
                sbyte nullres = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.charValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 200 becomes -56 and 321 becomes 65, so that pair gives -56 % 65 = -56.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs, byte result: code units are cut to their low 8 bits before the unsigned
        /// remainder.
        /// </summary>
        internal override void Op(char[][] values, byte[] res, int count) {
            if (this._allowNull) {
                byte nullres = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.charValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 321 becomes 65, so 321 and 10 give 5 rather than 1.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs and result: charValue is the sentinel on both sides, and no conversion is
        /// written.
        /// </summary>
        internal override void Op(char[][] values, char[] res, int count) {
            if (this._allowNull) {
                char nullres = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.charValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // %= computes the code-unit remainder in int and narrows it back; 100 and 30
                    // give code unit 10.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs, double result: code units convert exactly and implicitly; a zero divisor
        /// gives NaN.
        /// </summary>
        internal override void Op(char[][] values, double[] res, int count) {
            if (this._allowNull) {
                double nullres = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.charValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 97 and 10 give 7.0.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs, float result: every code unit fits a float exactly, so the floating
        /// remainder rule is the one change.
        /// </summary>
        internal override void Op(char[][] values, float[] res, int count) {
            if (this._allowNull) {
                float nullres = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.charValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 1000 and 7 give 6.0f; a zero divisor yields NaN.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Char inputs, decimal result: each code unit becomes its number as a decimal, with
        /// decimalValue for null rows.
        /// </summary>
        internal override void Op(char[][] values, decimal[] res, int count) {
            if (this._allowNull) {
                decimal nullres = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.charValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 65 and 10 give 5m; a zero divisor throws DivideByZeroException.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Double inputs, long result: the null test uses NullValue.doubleValue, and the arithmetic
        /// is integer, not floating.
        /// </summary>
        internal override void Op(double[][] values, long[] res, int count) {
            if (this._allowNull) {
                long nullres = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        // Null detection is exact equality on doubles, so a value that differs
                        // from the sentinel by any rounding is treated as a number.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.doubleValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Each operand is truncated toward zero first, so 7.9 and 2.5 become 7 and 2
                    // and the row gets 1, where a floating remainder would give about 0.4; a
                    // divisor below 1 in magnitude truncates to 0 and throws
                    // DivideByZeroException.
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (long)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (long)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Double inputs, int result: operands are truncated to int before an integer remainder;
        /// null rows get intValue.
        /// </summary>
        internal override void Op(double[][] values, int[] res, int count) {
            if (this._allowNull) {
                int nullres = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.doubleValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -7.9 becomes -7 and 2.9 becomes 2, so the row gets -1.
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (int)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (int)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Double inputs, short result: truncation to short, then a remainder evaluated in int and
        /// narrowed back.
        /// </summary>
        internal override void Op(double[][] values, short[] res, int count) {
            if (this._allowNull) {
                short nullres = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.doubleValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 100.6 and 7.2 become 100 and 7, giving 2.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Double inputs, sbyte result: each value is truncated toward zero and narrowed to signed
        /// 8 bits.
        /// </summary>
        internal override void Op(double[][] values, sbyte[] res, int count) {
            if (this._allowNull) {
                sbyte nullres = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.doubleValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -50.5 and 8.9 become -50 and 8, giving -2.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Double inputs, byte result: truncation to an unsigned byte before the remainder;
        /// byteValue marks null rows.
        /// </summary>
        internal override void Op(double[][] values, byte[] res, int count) {
            if (this._allowNull) {
                byte nullres = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.doubleValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 200.9 and 30.1 become 200 and 30, giving 20.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Double inputs, char result: each value is truncated to ushort and then reinterpreted as
        /// a code unit before the remainder.
        /// </summary>
        internal override void Op(double[][] values, char[] res, int count) {
            if (this._allowNull) {
                char nullres = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.doubleValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 65.7 becomes 65 and 10.2 becomes 10, so the row gets code unit 5.
                    res[i] = (char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)(ushort)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)(ushort)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Double inputs and result: doubleValue is the sentinel on both sides; the (double) casts
        /// change nothing and the floating remainder is used.
        /// </summary>
        internal override void Op(double[][] values, double[] res, int count) {
            if (this._allowNull) {
                double nullres = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.doubleValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 7.5 and 2 give 1.5, and -7.5 and 2 give -1.5; a zero divisor yields NaN.
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (double)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (double)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Double inputs, float result: each operand is rounded to float before the remainder, so
        /// values needing more than float precision change first.
        /// </summary>
        internal override void Op(double[][] values, float[] res, int count) {
            if (this._allowNull) {
                float nullres = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.doubleValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 5.5 and 2 give 1.5f; a double too large for float becomes infinity, and
                    // infinity % x is NaN.
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (float)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (float)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Double inputs, decimal result: the conversion to decimal is range-checked and the
        /// remainder is taken in decimal.
        /// </summary>
        internal override void Op(double[][] values, decimal[] res, int count) {
            if (this._allowNull) {
                decimal nullres = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.doubleValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // NaN, infinity or a magnitude beyond the decimal range throws
                    // OverflowException at this conversion; 7.5 and 2 give 1.5m.
                    res[i] = (decimal)(double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)(double)values[j][i];
                    }
                }
            }
            else {
                // Here too each conversion can throw OverflowException, and any exception leaves
                // rows before it already written and later rows untouched.
                for (int i = 0; i < count; i++) {
                    res[i] = (decimal)(double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)(double)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float inputs, long result: the null test compares with NullValue.floatValue, and
        /// operands are truncated to long for an integer remainder.
        /// </summary>
        internal override void Op(float[][] values, long[] res, int count) {
            if (this._allowNull) {
                long nullres = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        // The float sentinel is compared with ==, under which 0f and -0f are
                        // equal.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.floatValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 9.99f and 4.5f become 9 and 4, giving 1.
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (long)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (long)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float inputs, int result: truncation toward zero, then an int remainder; a divisor below
        /// 1 in magnitude truncates to 0 and throws.
        /// </summary>
        internal override void Op(float[][] values, int[] res, int count) {
            if (this._allowNull) {
                int nullres = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.floatValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -10.5f and 3.7f become -10 and 3, giving -1.
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (int)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (int)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float inputs, short result: truncation to short, with the remainder evaluated in int and
        /// narrowed back.
        /// </summary>
        internal override void Op(float[][] values, short[] res, int count) {
            if (this._allowNull) {
                short nullres = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.floatValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 300.2f and 7.9f become 300 and 7, giving 6.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float inputs, sbyte result: values are truncated and narrowed to signed 8 bits before
        /// the remainder.
        /// </summary>
        internal override void Op(float[][] values, sbyte[] res, int count) {
            if (this._allowNull) {
                sbyte nullres = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.floatValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -20.5f and 6.5f become -20 and 6, giving -2.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float inputs, byte result: values are truncated and narrowed to unsigned 8 bits;
        /// byteValue marks null rows.
        /// </summary>
        internal override void Op(float[][] values, byte[] res, int count) {
            if (this._allowNull) {
                byte nullres = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.floatValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 99.9f and 10.0f become 99 and 10, giving 9.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float inputs, char result: each value is truncated to ushort and then reinterpreted as a
        /// code unit.
        /// </summary>
        internal override void Op(float[][] values, char[] res, int count) {
            if (this._allowNull) {
                char nullres = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.floatValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 1000.5f and 7.5f become 1000 and 7, so the row gets code unit 6.
                    res[i] = (char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)(ushort)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)(ushort)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float inputs, double result: widening is exact, so the floating remainder sees the float
        /// values unchanged.
        /// </summary>
        internal override void Op(float[][] values, double[] res, int count) {
            if (this._allowNull) {
                double nullres = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.floatValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 7.5f and 2f give 1.5; 0.1f widens to the nearest float value, not to the
                    // double closest to 0.1.
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (double)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (double)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float inputs and result: floatValue is the sentinel on both sides, and the (float) casts
        /// leave values as they are.
        /// </summary>
        internal override void Op(float[][] values, float[] res, int count) {
            if (this._allowNull) {
                float nullres = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.floatValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -7.5f and 2f give -1.5f; a zero divisor yields NaN.
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (float)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (float)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float inputs, decimal result: each float is converted to decimal, a range-checked
        /// conversion, before a decimal remainder.
        /// </summary>
        internal override void Op(float[][] values, decimal[] res, int count) {
            if (this._allowNull) {
                decimal nullres = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.floatValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // NaN, infinity or a value beyond the decimal range throws OverflowException
                    // here; 7.5f and 2f give 1.5m.
                    res[i] = (decimal)(float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)(float)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (decimal)(float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (decimal)(float)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal inputs, long result: the null test compares with NullValue.decimalValue, and
        /// each decimal is converted to long before an integer remainder.
        /// </summary>
        internal override void Op(decimal[][] values, long[] res, int count) {
            if (this._allowNull) {
                long nullres = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        // Decimal equality compares values, so 1.0m and 1.00m both match a
                        // sentinel of 1m.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.decimalValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // The conversion truncates toward zero and throws OverflowException when the
                    // integer part does not fit, whatever the checked context: 7.9m and 2.5m
                    // become 7 and 2, giving 1.
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (long)values[j][i];
                    }
                }
            }
            else {
                // With no null test on this path, a sentinel stored in an input is converted too
                // and throws OverflowException if it lies outside the long range.
                for (int i = 0; i < count; i++) {
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (long)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal inputs, int result: truncation to int, range-checked, then an int remainder.
        /// </summary>
        internal override void Op(decimal[][] values, int[] res, int count) {
            if (this._allowNull) {
                int nullres = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.decimalValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 3000000000m throws OverflowException instead of wrapping; -9.5m and 4.2m
                    // become -9 and 4, giving -1.
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (int)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (int)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal inputs, short result: each value must fit short after truncation or the
        /// conversion throws OverflowException.
        /// </summary>
        internal override void Op(decimal[][] values, short[] res, int count) {
            if (this._allowNull) {
                short nullres = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.decimalValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // Unlike the long-input short overload, 65543m is not wrapped; it throws.
                    // 100.4m and 7m give 2.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (short)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal inputs, sbyte result: truncation to sbyte, with out-of-range values throwing.
        /// </summary>
        internal override void Op(decimal[][] values, sbyte[] res, int count) {
            if (this._allowNull) {
                sbyte nullres = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.decimalValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 200m throws OverflowException; -50.9m and 8m become -50 and 8, giving -2.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (sbyte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal inputs, byte result: negatives and values above 255 throw on conversion instead
        /// of wrapping.
        /// </summary>
        internal override void Op(decimal[][] values, byte[] res, int count) {
            if (this._allowNull) {
                byte nullres = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.decimalValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // -1m throws OverflowException where the long-input byte overload would yield
                    // 255; 250.7m and 7m give 5.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal inputs, char result: each value is truncated and converted to a code unit,
        /// throwing OverflowException outside 0 to 65535.
        /// </summary>
        internal override void Op(decimal[][] values, char[] res, int count) {
            if (this._allowNull) {
                char nullres = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.decimalValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 65.9m and 10m become 65 and 10, giving code unit 5.
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal inputs, double result: values are converted to double, which may round, before
        /// the floating remainder.
        /// </summary>
        internal override void Op(decimal[][] values, double[] res, int count) {
            if (this._allowNull) {
                double nullres = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.decimalValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // The second (double) cast has no further effect; 7.5m and 2m give 1.5, and a
                    // zero divisor gives NaN instead of throwing.
                    res[i] = (double)(double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (double)(double)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (double)(double)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (double)(double)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal inputs, float result: rounding to float precision happens before the remainder.
        /// </summary>
        internal override void Op(decimal[][] values, float[] res, int count) {
            if (this._allowNull) {
                float nullres = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.decimalValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // The repeated (float) cast adds nothing; 5.25m and 2m give 1.25f, and a zero
                    // divisor gives NaN.
                    res[i] = (float)(float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (float)(float)values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = (float)(float)values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= (float)(float)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Decimal inputs and result: decimalValue is the sentinel on both sides and the remainder
        /// is computed exactly in decimal.
        /// </summary>
        internal override void Op(decimal[][] values, decimal[] res, int count) {
            if (this._allowNull) {
                decimal nullres = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++) {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++) {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.decimalValue == values[j][i]) {
                            res[i] = nullres;
                            found = true;
                            break;
                        }
                    }
                    if (found) {
                        continue;
                    }

                    // 7.5m and 2m give 1.5m, and -7.5m gives -1.5m; a zero divisor throws
                    // DivideByZeroException.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
            else {
                for (int i = 0; i < count; i++) {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++) {
                        res[i] %= values[j][i];
                    }
                }
            }
        }
    }
}
