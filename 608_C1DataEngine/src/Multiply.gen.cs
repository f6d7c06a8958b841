/*
 * Multiplies input columns element by element into a result array, with one overload for each
 * pairing of the nine element types Int64, Int32, Int16, SByte, Byte, Char, Double, Single and
 * Decimal on the input and result sides. Each overload walks rows 0 to count-1, stops once
 * _cancelled is set, and stores values[0][i] times values[1][i] and so on in res[i]. So values[j]
 * must line up with _columns[j], and every array must hold at least count items. With _allowNull
 * set, a row where any nullable input equals its column's NullValue gets the result column's
 * NullValue instead.
 */
using System;


namespace C1.DataEngine
{
    internal partial class Multiply : Operation
    {
        #region Fields

        // no fields

        #endregion

        #region Methods
        internal override void Op(Int64[][] values, Int64[] res, int count)
        {
            // Input sentinels are checked only when _allowNull is set. Otherwise the else branch
            // multiplies every value, so an input equal to its NullValue is treated as an ordinary
            // number.
            if (_allowNull)
            {
                // The result column's sentinel is read once, in the result type (long here), and
                // the same value is written to every null row.
                Int64 nullv = _resultColumn.NullValue.longValue;
                // _cancelled is tested before each row, so rows already written keep their
                // products and later rows of res are left as they were. A count of 0 writes
                // nothing.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // isnull chooses between writing the sentinel and computing the product, and
                    // it starts false for every row.
                    bool isnull = false;
                    // values[j] is paired with _columns[j] by index, so _columns needs at least
                    // values.Length entries. A value counts as null only if its own column has
                    // AllowNull and the value equals that column's NullValue read in the input
                    // type, here as a long. With NullValue -1, the row [5, -1, 3] yields nullv
                    // rather than -15.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            // One null input is enough to make the row null, so the scan stops at
                            // the first match and the remaining columns are not examined.
                            break;
                        }

                    if (!isnull)
                    {
                        // The product is seeded from the first column, so values must hold at
                        // least one array whenever count is above zero. With a single column,
                        // res[i] is just a copy of values[0][i].
                        res[i] = values[0][i];
                        // Multiplication runs left to right in long arithmetic, which wraps on
                        // overflow in the default unchecked context. The row [2, 3, 7] gives 6,
                        // then 42.
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Without null handling, every row in 0..count-1 is overwritten with its
                    // product, seeded from values[0] in the same way.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Long inputs, int results: each operand is narrowed to Int32 before it is multiplied, so
        /// only its low 32 bits count. In an unchecked context, 5000000000 becomes 705032704 before
        /// any multiplication happens.
        /// </summary>
        internal override void Op(Int64[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as an int because res holds Int32, while the input
                // sentinels in the scan below are still compared as longs.
                Int32 nullv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Int32)values[0][i];
                        // res[i] *= (Int32)x multiplies in int arithmetic. So [100000, 100000]
                        // wraps to 1410065408 instead of giving 10000000000.
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int32)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int32)values[j][i];
                }
        }

        /// <summary>
        /// Long inputs, short results: each operand is cast to Int16, keeping its low 16 bits.
        /// res[i] *= is accepted because the short product, computed in int, is narrowed back to
        /// short by the compound assignment.
        /// </summary>
        internal override void Op(Int64[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                // nullv uses the shortValue view of the result column's sentinel, matching the
                // Int16 result array.
                Int16 nullv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // In an unchecked context 70000 casts to 4464, and [300, 300] gives 90000,
                        // which narrows to 24464.
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int16)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int16)values[j][i];
                }
        }

        /// <summary>
        /// Long inputs, sbyte results: operands are cut to their low 8 bits as SByte, so 300
        /// becomes 44 and 200 becomes -56 in an unchecked context.
        /// </summary>
        internal override void Op(Int64[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                // nullv is the result column's sentinel as an SByte, while input sentinels remain
                // compared as longs.
                SByte nullv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (SByte)values[0][i];
                        // sbyte times sbyte is computed in int and narrowed again by the compound
                        // assignment, so [16, 16] yields 256, stored as 0.
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (SByte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (SByte)values[j][i];
                }
        }

        /// <summary>
        /// Long inputs, byte results: each operand keeps its low 8 bits, so -1 becomes 255 and 300
        /// becomes 44. Every partial product is reduced modulo 256 again, so [20, 13] gives 260,
        /// stored as 4.
        /// </summary>
        internal override void Op(Int64[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Only nullable columns are checked. A value equal to NullValue in a column
                    // whose AllowNull is false is multiplied like any other.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed is also narrowed, so a single column holding 511 stores 255.
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Byte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Byte)values[j][i];
                }
        }

        /// <summary>
        /// Long inputs, Char results: each operand's low 16 bits become a UTF-16 code unit. char
        /// times char is computed in int and then narrowed back to char by the compound assignment,
        /// so [8, 9] stores 72, the code unit 'H'.
        /// </summary>
        internal override void Op(Int64[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                // The Char sentinel comes from charValue of the result column and is independent
                // of the long sentinels tested on the inputs.
                Char nullv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // A seed of 65601 keeps only its low 16 bits and is stored as 65, 'A'.
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Char)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Char)values[j][i];
                }
        }

        /// <summary>
        /// Long inputs, double results: no cast is written because long converts implicitly to
        /// double, both for the seed and for each multiplier. Magnitudes above 2^53 may be rounded
        /// during that conversion, and an overflowing product becomes infinity rather than
        /// wrapping.
        /// </summary>
        internal override void Op(Int64[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Seeding converts values[0][i] to double first, so [4, 5] yields 20.0
                        // computed in floating point.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Long inputs, float results: each long converts implicitly to Single, which keeps 24
        /// significant bits, so 16777217 is stored as 16777216 before it is multiplied.
        /// </summary>
        internal override void Op(Int64[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                // nullv is read as a float because the result column stores Single values.
                Single nullv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        // Each step rounds the running product to float, so rounding error can
                        // build up across many columns.
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Long inputs, decimal results: each operand converts exactly to Decimal. Decimal
        /// multiplication throws OverflowException rather than wrapping once the product passes
        /// about 7.9e28, so [10^18, 10^18] throws.
        /// </summary>
        internal override void Op(Int64[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // As in the other overloads, the first matching nullable column ends the scan
                    // and the row becomes nullv.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The explicit cast converts without rounding, since every long value fits
                        // in Decimal.
                        res[i] = (Decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Decimal)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Decimal)values[j][i];
                }
        }

        /// <summary>
        /// Int inputs, long results: each int widens implicitly to long, and the product is formed
        /// in long arithmetic. So [100000, 100000] gives 10000000000, where an int product would
        /// wrap.
        /// </summary>
        internal override void Op(Int32[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are compared through intValue, matching the Int32 input
                    // arrays.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed widens without loss, so a negative int keeps its sign in the
                        // long result.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Int inputs and results: multiplication stays in int arithmetic, so [65536, 65536] wraps
        /// to 0 in an unchecked context, while [3, 4, 5] gives 12, then 60.
        /// </summary>
        internal override void Op(Int32[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                // nullv and the input sentinels are both read as ints here, but they come from
                // different columns and need not be equal.
                Int32 nullv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // Without null handling, a sentinel value stored in an input is multiplied
                    // into the product like any other int.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Int inputs, short results: each operand is truncated to its low 16 bits, so 65537
        /// becomes 1, and the short product is narrowed again after each step.
        /// </summary>
        internal override void Op(Int32[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                // The sentinel written for null rows is the result column's shortValue.
                Int16 nullv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The cast also applies to the seed, so a single column holding 40000
                        // stores -25536.
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int16)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int16)values[j][i];
                }
        }

        /// <summary>
        /// Int inputs, sbyte results: operands wrap into -128..127, so 130 becomes -126. Each
        /// partial product is computed in int and then wraps again.
        /// </summary>
        internal override void Op(Int32[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are compared as ints against the full values, before any
                    // narrowing, so a value that only narrows to the sentinel does not count as
                    // null.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (SByte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (SByte)values[j][i];
                }
        }

        /// <summary>
        /// Int inputs, byte results: operands are reduced modulo 256, so 256 becomes 0 and -2
        /// becomes 254, and any later product is reduced the same way.
        /// </summary>
        internal override void Op(Int32[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            // A null row gets the byte sentinel, which may differ from every input
                            // sentinel checked above.
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Byte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Byte)values[j][i];
                }
        }

        /// <summary>
        /// Int inputs, Char results: each int is cut to 16 bits as a UTF-16 code unit, so 65 stores
        /// 'A'. Multiplication goes through int and narrows back to char, so [256, 256] gives 0.
        /// </summary>
        internal override void Op(Int32[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as a Char, once per call.
                Char nullv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Char)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Char)values[j][i];
                }
        }

        /// <summary>
        /// Int inputs, double results: ints convert to double exactly, and the product stays exact
        /// until it passes 2^53. The row [3, -4] gives -12.0.
        /// </summary>
        internal override void Op(Int32[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The implicit int-to-double conversion of the seed needs no cast.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Int inputs, float results: ints above 2^24 may be rounded on conversion, so 16777217 is
        /// held as 16777216, and each multiplication rounds to float again.
        /// </summary>
        internal override void Op(Int32[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Both the seed and each multiplier convert implicitly, and float times
                        // int is evaluated in float.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Int inputs, decimal results: each int converts exactly, and the product uses exact
        /// decimal arithmetic. Three ints multiply to at most 2^93, below Decimal's limit, so
        /// OverflowException needs at least four large columns.
        /// </summary>
        internal override void Op(Int32[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // As elsewhere, only the first null column found matters, because the loop
                    // breaks on it.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Decimal)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Decimal)values[j][i];
                }
        }

        /// <summary>
        /// Short inputs, long results: shorts widen implicitly, so four columns of 32767 give about
        /// 1.15e18, which still fits in a long without wrapping.
        /// </summary>
        internal override void Op(Int16[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are read as shorts to match the Int16 arrays.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Short inputs, int results: each short widens to int and the product is taken in int, so
        /// [300, 300] gives 90000 here, where a short result would wrap.
        /// </summary>
        internal override void Op(Int16[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed widens implicitly, so no cast is needed.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Short inputs and results: no cast is written because C# computes short times short in
        /// int and the compound assignment narrows it back to short. So [300, 300] gives 90000,
        /// stored as 24464 in an unchecked context.
        /// </summary>
        internal override void Op(Int16[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                // Input and result sentinels are both read as shorts, but each comes from its own
                // column.
                Int16 nullv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Short inputs, sbyte results: each short keeps its low 8 bits, so 200 becomes -56 and 257
        /// becomes 1.
        /// </summary>
        internal override void Op(Int16[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Narrowing happens before multiplying, so [257, 3] gives 1 times 3, which
                        // is 3, not the low byte of 771.
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (SByte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (SByte)values[j][i];
                }
        }

        /// <summary>
        /// Short inputs, byte results: operands are reduced modulo 256, so -1 becomes 255. Partial
        /// products are reduced again, so [255, 2] gives 510, stored as 254.
        /// </summary>
        internal override void Op(Int16[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                // A null row gets the byte sentinel of the result column.
                Byte nullv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Byte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Byte)values[j][i];
                }
        }

        /// <summary>
        /// Short inputs, Char results: the cast reinterprets the 16 bits, so -1 becomes U+FFFF
        /// (65535). Char products are computed in int and narrowed, so [-1, 2] gives 131070, stored
        /// as U+FFFE.
        /// </summary>
        internal override void Op(Int16[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is a Char read once, before the row loop.
                Char nullv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Char)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Char)values[j][i];
                }
        }

        /// <summary>
        /// Short inputs, double results: shorts convert exactly, and products of a few columns stay
        /// exact. The row [-3, 7] gives -21.0.
        /// </summary>
        internal override void Op(Int16[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The short seed converts implicitly to double.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Short inputs, float results: every short fits exactly in float, but a running product
        /// above 2^24 may lose low bits.
        /// </summary>
        internal override void Op(Int16[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Seed and multipliers convert implicitly, with float arithmetic after the
                        // first step.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Short inputs, decimal results: conversion and multiplication are exact. Since a short is
        /// at most 32768 in magnitude, products of up to six columns stay below Decimal's maximum.
        /// </summary>
        internal override void Op(Int16[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are compared in their Int16 form, before conversion to
                    // Decimal.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Decimal)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Decimal)values[j][i];
                }
        }

        /// <summary>
        /// SByte inputs, long results: sbytes widen implicitly with their sign kept, so [-2, 100]
        /// gives -200.
        /// </summary>
        internal override void Op(SByte[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are read through sbyteValue, matching the SByte arrays.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// SByte inputs, int results: widening keeps the sign, so -128 times -128 gives 16384
        /// without wrapping.
        /// </summary>
        internal override void Op(SByte[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The sbyte seed widens to int implicitly.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// SByte inputs, short results: sbyte converts implicitly to short, so no cast is needed.
        /// The product runs in int and narrows to short, so [100, 100, 100] gives 1000000, stored
        /// as 16960.
        /// </summary>
        internal override void Op(SByte[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                // nullv is the result column's sentinel as a short.
                Int16 nullv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// SByte inputs and results: sbyte times sbyte is computed in int and narrowed by the
        /// compound assignment. So [16, 16] stores 0, and [-128, -1] stores -128 in an unchecked
        /// context.
        /// </summary>
        internal override void Op(SByte[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                // Input and result sentinels share a type here but come from different columns.
                SByte nullv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// SByte inputs, byte results: the cast reinterprets the 8 bits, so -1 becomes 255 and -128
        /// becomes 128. Products are then reduced modulo 256.
        /// </summary>
        internal override void Op(SByte[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed is reinterpreted too, so a lone -1 column stores 255.
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Byte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Byte)values[j][i];
                }
        }

        /// <summary>
        /// SByte inputs, Char results: the cast sign-extends, so -1 becomes U+FFFF while 65 becomes
        /// 'A', and products narrow back to 16 bits.
        /// </summary>
        internal override void Op(SByte[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                // The Char sentinel of the result column is written to null rows.
                Char nullv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Char)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Char)values[j][i];
                }
        }

        /// <summary>
        /// SByte inputs, double results: each sbyte converts exactly, so [-5, 4] gives -20.0.
        /// </summary>
        internal override void Op(SByte[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Implicit conversion seeds the product without a cast.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// SByte inputs, float results: each value converts exactly. Products are rounded to float
        /// only once they exceed 2^24 in magnitude, which takes at least four columns.
        /// </summary>
        internal override void Op(SByte[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Seed and multipliers convert implicitly to float.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// SByte inputs, decimal results: conversion and decimal products are exact, so [-128, 127]
        /// gives -16256.
        /// </summary>
        internal override void Op(SByte[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Sentinels are compared as sbytes before any conversion.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Decimal)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Decimal)values[j][i];
                }
        }

        /// <summary>
        /// Byte inputs, long results: bytes widen as unsigned values, so [255, 255] gives 65025.
        /// </summary>
        internal override void Op(Byte[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are read through byteValue, matching the Byte arrays.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Byte inputs, int results: widening is implicit. Four columns of 255 give 4228250625,
        /// which exceeds int and wraps to -66716671 in an unchecked context.
        /// </summary>
        internal override void Op(Byte[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The byte seed widens without a cast.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Byte inputs, short results: byte converts implicitly to short, and products narrow to
        /// short, so [200, 200] gives 40000, stored as -25536.
        /// </summary>
        internal override void Op(Byte[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                // nullv holds the result column's shortValue.
                Int16 nullv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Byte inputs, sbyte results: each byte is reinterpreted as signed, so 200 becomes -56 and
        /// 128 becomes -128.
        /// </summary>
        internal override void Op(Byte[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // After the cast, multiplication follows sbyte rules, with an int product
                        // narrowed back to 8 bits.
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (SByte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (SByte)values[j][i];
                }
        }

        /// <summary>
        /// Byte inputs and results: byte times byte runs in int and the compound assignment narrows
        /// it, so [20, 13] gives 260, stored as 4.
        /// </summary>
        internal override void Op(Byte[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                // Input and result sentinels are both bytes but are read from different columns.
                Byte nullv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Byte inputs, Char results: here the multiplier is not cast, so char times byte is
        /// computed in int and the explicit (Char) cast narrows the result. The compound form would
        /// not compile, because byte has no implicit conversion to char. For example, [200, 200]
        /// gives 40000, stored as U+9C40.
        /// </summary>
        internal override void Op(Byte[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // A byte seed becomes the code unit with the same number, so 65 is 'A'.
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] = (Char)(res[i] * values[j][i]);
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (Char)(res[i] * values[j][i]);
                }
        }

        /// <summary>
        /// Byte inputs, double results: conversion is exact, so [2, 128] gives 256.0.
        /// </summary>
        internal override void Op(Byte[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed converts implicitly to double.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Byte inputs, float results: each byte converts exactly, and products stay exact up to
        /// 2^24.
        /// </summary>
        internal override void Op(Byte[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Seed and multipliers need no cast, because byte converts implicitly to
                        // float.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Byte inputs, decimal results: products of bytes are exact. Twelve columns of 255 reach
        /// about 7.6e28, just under Decimal's limit, and a thirteenth would throw
        /// OverflowException.
        /// </summary>
        internal override void Op(Byte[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Sentinels are compared as bytes, before conversion to Decimal.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Decimal)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Decimal)values[j][i];
                }
        }

        /// <summary>
        /// Char inputs, long results: each UTF-16 code unit widens to its numeric value, so ['A',
        /// 'B'] gives 65 times 66, which is 4290.
        /// </summary>
        internal override void Op(Char[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are read as chars, so a null is one particular code unit.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Char inputs, int results: code units widen implicitly, so [U+FFFF, U+FFFF] gives
        /// 4294836225, which exceeds int and wraps to -131071.
        /// </summary>
        internal override void Op(Char[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The char seed widens to int without a cast.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Char inputs, short results: the cast reinterprets the 16 bits, so U+FFFF becomes -1
        /// while 'A' stays 65.
        /// </summary>
        internal override void Op(Char[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Products are then taken as shorts, computed in int and narrowed back.
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int16)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int16)values[j][i];
                }
        }

        /// <summary>
        /// Char inputs, sbyte results: only the low 8 bits are kept, so U+01FF becomes -1 while 'A'
        /// stays 65.
        /// </summary>
        internal override void Op(Char[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                // nullv holds the result column's sbyteValue.
                SByte nullv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (SByte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (SByte)values[j][i];
                }
        }

        /// <summary>
        /// Char inputs, byte results: the low 8 bits are kept, so U+0141 becomes 65.
        /// </summary>
        internal override void Op(Char[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed is narrowed the same way as each multiplier.
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Byte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Byte)values[j][i];
                }
        }

        /// <summary>
        /// Char inputs and results: char times char is computed in int and narrowed by the compound
        /// assignment, so [U+0100, U+0100] gives 65536, stored as U+0000.
        /// </summary>
        internal override void Op(Char[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                // Input and result sentinels are both chars but come from their own columns.
                Char nullv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Char inputs, double results: code units convert to their numeric values, so ['A',
        /// U+0002] gives 130.0.
        /// </summary>
        internal override void Op(Char[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed converts implicitly to double.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Char inputs, float results: every code unit converts exactly, and a running product
        /// above 2^24 may be rounded.
        /// </summary>
        internal override void Op(Char[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed and each multiplier convert implicitly to float.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Char inputs, decimal results: conversion and multiplication are exact. ['A', 'B'] gives
        /// 4290.
        /// </summary>
        internal override void Op(Char[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Sentinels are compared as chars, before conversion to Decimal.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Decimal)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Decimal)values[j][i];
                }
        }

        /// <summary>
        /// Double inputs, long results: each operand is truncated toward zero before multiplying,
        /// so [2.9, 3.9] gives 2 times 3, which is 6, rather than the 11 obtained by truncating
        /// 11.31. Negative values also truncate toward zero, so -2.9 becomes -2.
        /// </summary>
        internal override void Op(Double[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are compared as doubles with ==, so only an exactly equal
                    // value counts as null.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Int64)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int64)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int64)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int64)values[j][i];
                }
        }

        /// <summary>
        /// Double inputs, int results: each operand truncates toward zero, so [0.5, 100] gives 0,
        /// because 0.5 becomes 0 before the multiplication.
        /// </summary>
        internal override void Op(Double[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The int product wraps in an unchecked context once it passes int's
                        // range.
                        res[i] = (Int32)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int32)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int32)values[j][i];
                }
        }

        /// <summary>
        /// Double inputs, short results: each operand truncates toward zero and products are
        /// narrowed to 16 bits, so [-1.5, 7.2] gives -1 times 7, which is -7.
        /// </summary>
        internal override void Op(Double[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                // nullv is the result column's shortValue.
                Int16 nullv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int16)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int16)values[j][i];
                }
        }

        /// <summary>
        /// Double inputs, sbyte results: each operand is truncated first, so [12.9, 12.9] gives 12
        /// times 12, which is 144, stored as -112.
        /// </summary>
        internal override void Op(Double[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Truncation applies to the seed as well, so a lone 3.99 stores 3.
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (SByte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (SByte)values[j][i];
                }
        }

        /// <summary>
        /// Double inputs, byte results: [15.99, 17.5] truncates to 15 times 17, which is 255 and
        /// just fits.
        /// </summary>
        internal override void Op(Double[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                // A null row gets the byte sentinel of the result column.
                Byte nullv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Byte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Byte)values[j][i];
                }
        }

        /// <summary>
        /// Double inputs, Char results: each double is first truncated to UInt16 and then
        /// reinterpreted as a code unit, so 65.9 becomes 65, 'A'. Products of code units narrow to
        /// 16 bits.
        /// </summary>
        internal override void Op(Double[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed follows the same double-to-UInt16-to-Char path as the
                        // multipliers.
                        res[i] = (Char)(UInt16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Char)(UInt16)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)(UInt16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Char)(UInt16)values[j][i];
                }
        }

        /// <summary>
        /// Double inputs and results: the casts are identities and the product is plain IEEE
        /// arithmetic. [0.5, 3] gives 1.5, and an overflowing product becomes infinity.
        /// </summary>
        internal override void Op(Double[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                // Both the input and result sentinels are doubles, and null detection needs exact
                // equality.
                Double nullv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Double)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Double)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Double)values[j][i];
                }
        }

        /// <summary>
        /// Double inputs, float results: each operand is rounded to float before multiplying, and
        /// the multiplication is done in float. A double beyond float's range becomes infinity at
        /// the cast.
        /// </summary>
        internal override void Op(Double[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Rounding the seed first means [0.1, 10] multiplies the float nearest 0.1
                        // by 10, in float.
                        res[i] = (Single)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Single)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Single)values[j][i];
                }
        }

        /// <summary>
        /// Double inputs, decimal results: each operand is converted to Decimal, which throws
        /// OverflowException for NaN, infinity or magnitudes beyond Decimal's range, and then
        /// multiplied exactly in decimal. [0.5, 4] gives 2.
        /// </summary>
        internal override void Op(Double[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The conversion happens per operand, so a single unconvertible input
                        // fails the whole call, not just its row.
                        res[i] = (Decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Decimal)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Decimal)values[j][i];
                }
        }

        /// <summary>
        /// Single inputs, long results: each float truncates toward zero, so [1.5, -2.5] gives 1
        /// times -2, which is -2.
        /// </summary>
        internal override void Op(Single[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are read through floatValue, matching the Single arrays.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Int64)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int64)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int64)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int64)values[j][i];
                }
        }

        /// <summary>
        /// Single inputs, int results: operands truncate toward zero before the int multiplication,
        /// so [0.9, 5] gives 0.
        /// </summary>
        internal override void Op(Single[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed is truncated in the same way as each later operand.
                        res[i] = (Int32)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int32)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int32)values[j][i];
                }
        }

        /// <summary>
        /// Single inputs, short results: operands truncate toward zero and products narrow to 16
        /// bits, so [200.5, 200.5] gives 40000, stored as -25536.
        /// </summary>
        internal override void Op(Single[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                // nullv comes from the result column's shortValue.
                Int16 nullv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int16)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int16)values[j][i];
                }
        }

        /// <summary>
        /// Single inputs, sbyte results: operands truncate toward zero, so [-7.9, 3] gives -7 times
        /// 3, which is -21.
        /// </summary>
        internal override void Op(Single[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                // A null row receives the result column's sbyte sentinel.
                SByte nullv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (SByte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (SByte)values[j][i];
                }
        }

        /// <summary>
        /// Single inputs, byte results: [16.7, 16.2] truncates to 16 times 16, which is 256, stored
        /// as 0.
        /// </summary>
        internal override void Op(Single[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Truncation applies to the seed before the first multiplication.
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Byte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Byte)values[j][i];
                }
        }

        /// <summary>
        /// Single inputs, Char results: each float is truncated to UInt16 and then treated as a
        /// code unit, so 66.5 becomes 66, 'B'. Char products narrow to 16 bits.
        /// </summary>
        internal override void Op(Single[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The seed takes the same float-to-UInt16-to-Char path as the multipliers.
                        res[i] = (Char)(UInt16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Char)(UInt16)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)(UInt16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Char)(UInt16)values[j][i];
                }
        }

        /// <summary>
        /// Single inputs, double results: each float widens exactly to double, so 0.1f contributes
        /// about 0.100000001490116 rather than 0.1, and the products are computed in double.
        /// </summary>
        internal override void Op(Single[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // No cast is needed, because float converts implicitly to double.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        /// <summary>
        /// Single inputs and results: the casts are identities and each step rounds to float, so
        /// [0.5, 3] gives 1.5, and overflow gives infinity.
        /// </summary>
        internal override void Op(Single[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                // Input and result sentinels are floats read from their own columns, compared with
                // exact equality.
                Single nullv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Single)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Single)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Single)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Single)values[j][i];
                }
        }

        /// <summary>
        /// Single inputs, decimal results: each float is converted to Decimal, which throws
        /// OverflowException for NaN, infinity or values outside Decimal's range, before being
        /// multiplied exactly.
        /// </summary>
        internal override void Op(Single[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Sentinels are compared as floats, before any conversion to Decimal.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Decimal)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Decimal)values[j][i];
                }
        }

        /// <summary>
        /// Decimal inputs, long results: the decimal-to-long cast truncates toward zero and throws
        /// OverflowException for values outside long's range, regardless of checked context. The
        /// long multiplication that follows wraps in an unchecked context. [2.7m, 3.2m] gives 2
        /// times 3, which is 6.
        /// </summary>
        internal override void Op(Decimal[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    // Input sentinels are compared as decimals, so 1.0m and 1m are treated as
                    // equal by ==.
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Int64)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int64)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int64)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int64)values[j][i];
                }
        }

        /// <summary>
        /// Decimal inputs, int results: each operand truncates toward zero and throws
        /// OverflowException outside int's range, then the int product wraps in an unchecked
        /// context.
        /// </summary>
        internal override void Op(Decimal[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // For example, [2.5m, 4m] gives 2 times 4, which is 8.
                        res[i] = (Int32)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int32)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int32)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int32)values[j][i];
                }
        }

        /// <summary>
        /// Decimal inputs, short results: a decimal outside Int16's range throws OverflowException
        /// at the cast, while a short product that grows too large narrows silently.
        /// </summary>
        internal override void Op(Decimal[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // So 40000m throws, while [200m, 200m] gives 40000, stored as -25536.
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Int16)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Int16)values[j][i];
                }
        }

        /// <summary>
        /// Decimal inputs, sbyte results: each operand must truncate into -128..127 or the cast
        /// throws OverflowException, so -0.9m becomes 0 but 128m throws.
        /// </summary>
        internal override void Op(Decimal[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                // nullv is the result column's sbyte sentinel.
                SByte nullv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (SByte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (SByte)values[j][i];
                }
        }

        /// <summary>
        /// Decimal inputs, byte results: the cast truncates toward zero and throws
        /// OverflowException outside 0..255, so -0.5m becomes 0 while -1m throws.
        /// </summary>
        internal override void Op(Decimal[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // Products of in-range bytes can still wrap, so [16m, 16m] stores 0.
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Byte)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Byte)values[j][i];
                }
        }

        /// <summary>
        /// Decimal inputs, Char results: the cast truncates toward zero and throws
        /// OverflowException outside 0..65535. A value such as 65.8m becomes 'A', and char products
        /// narrow to 16 bits.
        /// </summary>
        internal override void Op(Decimal[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                // The result sentinel is read as a Char once per call.
                Char nullv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (Char)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (Char)values[j][i];
                }
        }

        /// <summary>
        /// Decimal inputs, double results: each decimal converts to the nearest double, so digits
        /// beyond double's precision are lost, and the product is computed in double.
        /// </summary>
        internal override void Op(Decimal[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The lowercase double cast is the same type as Double.
                        res[i] = (double)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (double)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (double)values[j][i];
                }
        }

        /// <summary>
        /// Decimal inputs, float results: each decimal rounds to the nearest float before
        /// multiplying, so only about seven significant digits survive.
        /// </summary>
        internal override void Op(Decimal[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        // The lowercase float cast is the same type as Single.
                        res[i] = (float)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= (float)values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= (float)values[j][i];
                }
        }

        /// <summary>
        /// Decimal inputs and results: exact decimal arithmetic in which the scales add, so [1.5m,
        /// 2.0m] gives 3.00m. A product beyond Decimal's range throws OverflowException.
        /// </summary>
        internal override void Op(Decimal[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                // Input and result sentinels are decimals read from their own columns.
                Decimal nullv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool isnull = false;
                    for (int j = 0; j < values.Length; j++)
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullv;
                            isnull = true;
                            break;
                        }

                    if (!isnull)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] *= values[j][i];
                    }
                }
            }
            else
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // With one column, res[i] is a copy of the input, with its scale preserved.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] *= values[j][i];
                }
        }

        #endregion
    }
}
