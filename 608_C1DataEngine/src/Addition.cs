/*
 * Computes the row-wise sum of several input column buffers into one result buffer, with one
 * Operate overload for each pairing of input element type and result element type (long, int,
 * short, sbyte, byte, char, double, float, decimal). Every overload has the same shape. For each
 * row index j below count, it seeds the sum with the first input's value, adds the remaining
 * inputs in array order, and converts each operand to the result type by a C# cast or an implicit
 * widening. When _isParamAllowNull is set, each row is first scanned for an input holding its own
 * column's null sentinel, and such a row receives the result column's sentinel instead of a sum.
 * The inherited _columns must line up index by index with the values arrays, and _isAborted is
 * polled once per row so a call can stop early.
 */
using System.Reflection.Emit;

namespace C1.DataEngine
{
    /// <summary>
    /// Supplies the addition step for ColumnOperation, which provides _columns, _result,
    /// _isParamAllowNull, _isAborted and _operatorName. The overload that runs is fixed by the
    /// static types of the input and result arrays passed to Operate.
    /// </summary>
    internal class Addition : ColumnOperation
    {
        #region ** constuctor

        /// <summary>
        /// Passes the input columns and the result column name to the base class, then sets the
        /// operator label. The null-aware branch of each Operate reads AllowNull and NullValue
        /// through _columns at the same index as the matching values array.
        /// </summary>
        public Addition(ColumnImpl[] columns, string resultColumn)
            : base(columns, resultColumn)
        {
            _operatorName = "Addition";
        }

        /// <summary>
        /// Sets only the operator label. Every Operate overload reads _columns and _result only
        /// inside its null-aware branch, so the fast branch does not touch them.
        /// </summary>
        public Addition()
        {
            _operatorName = "Addition";
        }

        #endregion ** constuctor

        #region ** overrider

        /// <summary>
        /// Sums long inputs into a long result. Additions wrap when unchecked (the C# default), so
        /// long.MaxValue plus 1 gives long.MinValue. Every values[i] and res must hold at least
        /// count entries, and values must contain at least one array because values[0] seeds every
        /// row.
        /// </summary>
        internal override void Operate(long[][] values, long[] res, int count)
        {
            // The null-aware path costs an extra scan over all inputs for each row. The flag is
            // tested once per call, so a whole call uses one path or the other.
            if (_isParamAllowNull)
            {
                // Read once before the loop. This is the result column's sentinel, which need not
                // equal any input column's sentinel, and it is written unchanged for every null
                // row.
                long nullValue = _result.NullValue.Int64Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    // Scans the inputs in column order. values[i] is checked against _columns[i],
                    // so _columns must be at least as long as values and in the same order.
                    for (int i = 0; i < values.Length; i++)
                    {
                        // A value counts as null only when its own column allows null and the
                        // value equals that column's sentinel. A real value equal to the sentinel
                        // is treated the same way. For example, inputs 7 and -1, where the second
                        // column's sentinel is -1, give the result sentinel rather than 6.
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            // One null input is enough to decide the row, so the remaining inputs
                            // of the row are not checked.
                            break;
                        }
                    }

                    // Only rows with no null input are summed, so a null row keeps the sentinel
                    // just written.
                    if (!isNull)
                    {
                        // The sum is seeded with the first input rather than zero, and the rest
                        // are added left to right: inputs 3, 4 and 5 give 3, then 7, then 12.
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    // The abort flag is read after row j is fully written. Stopping leaves rows 0
                    // through j done and later rows of res holding whatever they held before.
                    if (_isAborted)
                        break;
                }
            }
            else
            {
                // The fast path makes no sentinel checks, so a value equal to some column's
                // sentinel is added like any other number. Here the abort flag is tested before
                // each row, so no row is started once it is set.
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each long operand is cast to int, keeping its low 32 bits, so 4294967297 becomes 1.
        /// Additions then run in int and also wrap, so 2147483647 plus 1 stores -2147483648.
        /// </summary>
        internal override void Operate(long[][] values, int[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's Int32Value, while the input checks below still
                // read each column's Int64Value because the inputs are long.
                int nullValue = _result.NullValue.Int32Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        // Narrowing each operand first and then wrapping each addition gives the
                        // same low 32 bits as narrowing the full long sum once. For example,
                        // inputs 4294967296 and 5 give 0 + 5 = 5.
                        res[j] = (int)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (int)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (int)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (int)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each long is cast to short, keeping its low 16 bits, so 70000 becomes 4464. Sums also
        /// wrap, so 30000 plus 30000 stores -5536.
        /// </summary>
        internal override void Operate(long[][] values, short[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The written sentinel comes from the result column's Int16Value, while the inputs
                // are compared against Int64Value sentinels.
                short nullValue = _result.NullValue.Int16Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (short)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // A compound += on a short element is evaluated as (short)(res[j] +
                            // x), so the narrowing happens after every addition, not only at the
                            // end of the row.
                            res[j] += (short)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (short)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (short)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each long is narrowed to sbyte, keeping its low 8 bits read as signed, so 200 becomes
        /// -56. Sums wrap the same way, so 100 plus 100 stores -56.
        /// </summary>
        internal override void Operate(long[][] values, sbyte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's SByteValue fills null rows, and each input column's
                // Int64Value is the value tested.
                sbyte nullValue = _result.NullValue.SByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (sbyte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Adding in int and narrowing after each step yields the same low 8
                            // bits as narrowing the full sum: inputs 255 and 2 give -1 + 2 = 1,
                            // and 257 also keeps the low bits 1.
                            res[j] += (sbyte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (sbyte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (sbyte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each long is narrowed to byte, keeping its low 8 bits as an unsigned value, so 300
        /// becomes 44 and -1 becomes 255. Additions wrap modulo 256, so 200 plus 100 stores 44.
        /// </summary>
        internal override void Operate(long[][] values, byte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's ByteValue, while the inputs are still
                // compared as long values.
                byte nullValue = _result.NullValue.ByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (byte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // The byte += adds in int and narrows back, which is why 255 plus 1
                            // stores 0 instead of 256.
                            res[j] += (byte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (byte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// The result holds 16-bit unsigned char codes. Each long is cast to char, keeping its low
        /// 16 bits, so 65601 becomes 65. The compound += adds in int and narrows back to char, so
        /// 65535 plus 2 stores 1.
        /// </summary>
        internal override void Operate(long[][] values, char[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's CharValue is the sentinel written for null rows.
                char nullValue = _result.NullValue.CharValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (char)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (char)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (char)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each long is widened to double and the sum is taken in double. Magnitudes up to 2^53
        /// convert exactly, and beyond that the nearest double is used, so 9007199254740993 becomes
        /// 9007199254740992. Nothing wraps: long.MaxValue plus 1 gives about 9.22e18, not a
        /// negative number.
        /// </summary>
        internal override void Operate(long[][] values, double[] res, int count)
        {
            if (_isParamAllowNull)
            {
                double nullValue = _result.NullValue.DoubleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        // This is an implicit long-to-double conversion, so no cast is written.
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each long is widened to float and the sum is taken in float, which keeps 24 significant
        /// bits, so 16777217 becomes 16777216. Each operand and each partial sum is rounded
        /// separately, so the column order can change the last bits of the result.
        /// </summary>
        internal override void Operate(long[][] values, float[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's SingleValue, while the comparisons stay in
                // long.
                float nullValue = _result.NullValue.SingleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each long is converted to decimal exactly and the sum is taken in decimal, so sums past
        /// the long range stay exact: long.MaxValue plus 1 gives 9223372036854775808.
        /// </summary>
        internal override void Operate(long[][] values, decimal[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's DecimalValue. The comparison loop still
                // matches long values against Int64Value sentinels.
                decimal nullValue = _result.NullValue.DecimalValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int64Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (decimal) values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (decimal) values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (decimal)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each int is widened to long before adding, so nothing wraps at the int boundary:
        /// 2147483647 plus 2147483647 gives 4294967294.
        /// </summary>
        internal override void Operate(int[][] values, long[] res, int count)
        {
            if (_isParamAllowNull)
            {
                long nullValue = _result.NullValue.Int64Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The input sentinels are read through Int32Value because the inputs hold
                        // int, so this is an int-to-int equality test.
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Ints are added into an int result with no conversion. Sums wrap when unchecked, so
        /// 2147483647 plus 1 stores -2147483648.
        /// </summary>
        internal override void Operate(int[][] values, int[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The same Int32Value accessor supplies both the written sentinel, on the result
                // column, and the tested sentinels, on each input column.
                int nullValue = _result.NullValue.Int32Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                // Without null checks, each row is a plain int sum, and the abort flag is
                // consulted before every row.
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each int is narrowed to short, keeping its low 16 bits, so 40000 becomes -25536. Partial
        /// sums are narrowed after every addition, which gives the same value as narrowing the full
        /// int sum.
        /// </summary>
        internal override void Operate(int[][] values, short[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result sentinel is read as Int16Value, while each input is compared against
                // its column's Int32Value.
                short nullValue = _result.NullValue.Int16Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (short)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (short)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (short)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (short)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each int is narrowed to sbyte, so 130 becomes -126 and -129 becomes 127. Sums wrap into
        /// -128..127 after each addition.
        /// </summary>
        internal override void Operate(int[][] values, sbyte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's SByteValue marks null rows. A row's remaining inputs are
                // skipped once one null is found.
                sbyte nullValue = _result.NullValue.SByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (sbyte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (sbyte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (sbyte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (sbyte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each int is narrowed to byte, so -1 becomes 255 and 256 becomes 0. Sums wrap into
        /// 0..255, so inputs 250 and 10 store 4.
        /// </summary>
        internal override void Operate(int[][] values, byte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows are filled with the result column's ByteValue.
                byte nullValue = _result.NullValue.ByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (byte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (byte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (byte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each int is narrowed to a 16-bit char code, so -1 becomes 65535 and 65536 becomes 0. The
        /// compound += adds in int and narrows after each step, so 65535 plus 1 stores 0.
        /// </summary>
        internal override void Operate(int[][] values, char[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The sentinel for null rows is the result column's CharValue, while the inputs
                // are compared as int.
                char nullValue = _result.NullValue.CharValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (char)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (char) values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (char) values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (char) values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each int is widened to double. Every int converts exactly, and sums of a few ints stay
        /// exact because double holds integers up to 2^53, so two int.MaxValue inputs give
        /// 4294967294 without wrapping.
        /// </summary>
        internal override void Operate(int[][] values, double[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's DoubleValue. Rows stay exact integers
                // otherwise.
                double nullValue = _result.NullValue.DoubleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each int is widened to float, which rounds values above 2^24, so 16777217 becomes
        /// 16777216. Partial sums are rounded to float after each addition.
        /// </summary>
        internal override void Operate(int[][] values, float[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's SingleValue is written for null rows.
                float nullValue = _result.NullValue.SingleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Ints are converted to decimal exactly and added in decimal, so the result never wraps:
        /// two int.MinValue inputs give -4294967296.
        /// </summary>
        internal override void Operate(int[][] values, decimal[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's DecimalValue, and the inputs are matched
                // against Int32Value sentinels.
                decimal nullValue = _result.NullValue.DecimalValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int32Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (decimal)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (decimal)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (decimal)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each short is widened to long, so 32767 plus 32767 gives 65534 with no wrap. The input
        /// sentinels are compared through Int16Value.
        /// </summary>
        internal override void Operate(short[][] values, long[] res, int count)
        {
            if (_isParamAllowNull)
            {
                long nullValue = _result.NullValue.Int64Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Both sides of this test are short values, so only an exact 16-bit match
                        // marks the row as null.
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each short is widened to int and the sum is taken in int: -32768 plus -32768 gives
        /// -65536, which a short could not hold.
        /// </summary>
        internal override void Operate(short[][] values, int[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's Int32Value is the null marker written to res.
                int nullValue = _result.NullValue.Int32Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Shorts are added into a short result. Each compound += is computed in int and narrowed
        /// back, so 30000 plus 30000 stores -5536.
        /// </summary>
        internal override void Operate(short[][] values, short[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Both the written sentinel and the tested ones come from Int16Value, read on the
                // result column and on each input column.
                short nullValue = _result.NullValue.Int16Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                // The fast path adds the shorts directly, with the same narrowing after each step.
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each short is narrowed to sbyte, keeping its low 8 bits, so 300 becomes 44 and 200
        /// becomes -56.
        /// </summary>
        internal override void Operate(short[][] values, sbyte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows take the result column's SByteValue.
                sbyte nullValue = _result.NullValue.SByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (sbyte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (sbyte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (sbyte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (sbyte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each short is narrowed to byte, so -2 becomes 254 and 256 becomes 0. Sums wrap modulo
        /// 256 after each addition.
        /// </summary>
        internal override void Operate(short[][] values, byte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's ByteValue is what a null row receives.
                byte nullValue = _result.NullValue.ByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (byte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (byte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (byte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each short is reinterpreted as a 16-bit unsigned code, so -1 becomes 65535 and 32767
        /// stays 32767. Sums wrap modulo 65536, so inputs -1 and 2 store 1.
        /// </summary>
        internal override void Operate(short[][] values, char[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's CharValue marks null rows, and each short input is compared
                // with its column's Int16Value.
                char nullValue = _result.NullValue.CharValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (char) values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (char)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (char) values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (char) values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each short is widened to double exactly, and the sums stay exact: -32768 plus -32768
        /// gives -65536.0.
        /// </summary>
        internal override void Operate(short[][] values, double[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows are written with the result column's DoubleValue.
                double nullValue = _result.NullValue.DoubleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each short is widened to float. Every short fits float's 24-bit significand, so results
        /// stay exact until a partial sum passes 2^24 in magnitude.
        /// </summary>
        internal override void Operate(short[][] values, float[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's SingleValue is the null marker for this result type.
                float nullValue = _result.NullValue.SingleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each short is converted to decimal exactly, and decimal addition does not wrap.
        /// </summary>
        internal override void Operate(short[][] values, decimal[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's DecimalValue.
                decimal nullValue = _result.NullValue.DecimalValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.Int16Value == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (decimal)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (decimal)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (decimal)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each sbyte is widened to long with its sign kept, so -128 plus -128 gives -256. The
        /// input sentinels are compared through SByteValue.
        /// </summary>
        internal override void Operate(sbyte[][] values, long[] res, int count)
        {
            if (_isParamAllowNull)
            {
                long nullValue = _result.NullValue.Int64Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The sentinel test compares two sbyte values, so a column whose sentinel
                        // is -128 treats every -128 in it as null.
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each sbyte is widened to int with its sign kept, so 127 plus 127 gives 254.
        /// </summary>
        internal override void Operate(sbyte[][] values, int[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's Int32Value is the null marker.
                int nullValue = _result.NullValue.Int32Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each sbyte is widened to short and the sum is taken in short. Each += runs in int and
        /// narrows to short, which changes a value only when a sum leaves -32768..32767, that is,
        /// with more than 256 columns all holding -128.
        /// </summary>
        internal override void Operate(sbyte[][] values, short[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows are written with the result column's Int16Value.
                short nullValue = _result.NullValue.Int16Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Sbytes are added into an sbyte result with narrowing after every addition, so 100 plus
        /// 100 stores -56 and -100 plus -100 stores 56.
        /// </summary>
        internal override void Operate(sbyte[][] values, sbyte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result and the inputs share the sbyte type, so the SByteValue accessor
                // serves both the written and the tested sentinels.
                sbyte nullValue = _result.NullValue.SByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each sbyte is reinterpreted as unsigned, so -1 becomes 255 and -128 becomes 128. Because
        /// sums then wrap modulo 256, mixed signs still give the expected low 8 bits: -1 plus 3
        /// stores 2.
        /// </summary>
        internal override void Operate(sbyte[][] values, byte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's ByteValue fills null rows.
                byte nullValue = _result.NullValue.ByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (byte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (byte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (byte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Casting each sbyte to char sign-extends it before keeping 16 bits, so -1 becomes 65535
        /// while 65 stays 65. Sums wrap modulo 65536, so -1 plus 2 stores 1.
        /// </summary>
        internal override void Operate(sbyte[][] values, char[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's CharValue is written for null rows.
                char nullValue = _result.NullValue.CharValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (char)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (char)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (char) values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (char) values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each sbyte is widened to double exactly, so -128 plus 127 gives -1.0.
        /// </summary>
        internal override void Operate(sbyte[][] values, double[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's DoubleValue.
                double nullValue = _result.NullValue.DoubleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each sbyte is widened to float exactly, and the float additions stay exact for sums of
        /// this size.
        /// </summary>
        internal override void Operate(sbyte[][] values, float[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's SingleValue marks null rows.
                float nullValue = _result.NullValue.SingleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each sbyte is converted to decimal exactly and the sum is taken in decimal.
        /// </summary>
        internal override void Operate(sbyte[][] values, decimal[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's DecimalValue.
                decimal nullValue = _result.NullValue.DecimalValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (decimal)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (decimal)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (decimal)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each byte is widened to long. Values lie in 0..255, so 255 plus 255 gives 510. The input
        /// sentinels are compared through ByteValue.
        /// </summary>
        internal override void Operate(byte[][] values, long[] res, int count)
        {
            if (_isParamAllowNull)
            {
                long nullValue = _result.NullValue.Int64Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The test compares two byte values, so a sentinel of 0 would make every
                        // zero in that column read as null.
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each byte is widened to int and the sum is taken in int: 200 plus 100 gives 300.
        /// </summary>
        internal override void Operate(byte[][] values, int[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's Int32Value is written to null rows.
                int nullValue = _result.NullValue.Int32Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each byte is widened to short. Each += runs in int and is narrowed to short, which
        /// changes a value only once a sum passes 32767, that is, with more than 128 columns of
        /// 255.
        /// </summary>
        internal override void Operate(byte[][] values, short[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's Int16Value.
                short nullValue = _result.NullValue.Int16Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each byte is reinterpreted as signed, so 200 becomes -56 and 128 becomes -128. Sums wrap
        /// into -128..127.
        /// </summary>
        internal override void Operate(byte[][] values, sbyte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's SByteValue is the null marker.
                sbyte nullValue = _result.NullValue.SByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (sbyte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (sbyte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (sbyte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (sbyte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes are added into a byte result with narrowing after every addition, so 200 plus 100
        /// stores 44.
        /// </summary>
        internal override void Operate(byte[][] values, byte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Input and result are both byte, so both sentinel reads use ByteValue, on
                // different columns.
                byte nullValue = _result.NullValue.ByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                // The fast path is a plain byte sum with the same wraparound.
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Casting each byte to char keeps its value in 0..255. The char += adds in int and narrows
        /// to 16 bits, so wrapping starts only past 65535.
        /// </summary>
        internal override void Operate(byte[][] values, char[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's CharValue fills null rows.
                char nullValue = _result.NullValue.CharValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (char) values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (char) values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (char) values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (char) values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each byte is widened to double exactly, so 255 plus 255 gives 510.0.
        /// </summary>
        internal override void Operate(byte[][] values, double[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's DoubleValue.
                double nullValue = _result.NullValue.DoubleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each byte is widened to float exactly, and sums stay exact far beyond any small column
        /// count.
        /// </summary>
        internal override void Operate(byte[][] values, float[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's SingleValue marks null rows.
                float nullValue = _result.NullValue.SingleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each byte is converted to decimal exactly and the sum is taken in decimal.
        /// </summary>
        internal override void Operate(byte[][] values, decimal[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's DecimalValue.
                decimal nullValue = _result.NullValue.DecimalValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.ByteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (decimal)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (decimal)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (decimal)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each char's 16-bit code is used as a number and widened to long, so 65535 plus 1 gives
        /// 65536. The input sentinels are compared through CharValue.
        /// </summary>
        internal override void Operate(char[][] values, long[] res, int count)
        {
            if (_isParamAllowNull)
            {
                long nullValue = _result.NullValue.Int64Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The comparison is between char codes, so a sentinel matches only the
                        // identical code unit.
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each char code is widened to int, so a row of 65535 and 65535 gives 131070.
        /// </summary>
        internal override void Operate(char[][] values, int[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's Int32Value.
                int nullValue = _result.NullValue.Int32Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each char code is reinterpreted as a signed 16-bit value, so 40000 becomes -25536 and
        /// 65535 becomes -1. Sums wrap within the short range.
        /// </summary>
        internal override void Operate(char[][] values, short[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's Int16Value is written for null rows.
                short nullValue = _result.NullValue.Int16Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (short)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (short)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (short)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (short)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// The low 8 bits of each char code are kept as a signed value, so 200 becomes -56 and 300
        /// becomes 44.
        /// </summary>
        internal override void Operate(char[][] values, sbyte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's SByteValue.
                sbyte nullValue = _result.NullValue.SByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (sbyte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (sbyte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (sbyte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (sbyte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// The low 8 bits of each char code are kept, so 300 becomes 44 and 255 stays 255. Sums
        /// wrap modulo 256.
        /// </summary>
        internal override void Operate(char[][] values, byte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's ByteValue marks null rows.
                byte nullValue = _result.NullValue.ByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (byte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (byte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (byte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Char codes are added into a char result. Each += is evaluated in int and narrowed back,
        /// so 65535 plus 2 stores 1. The (char) casts on char operands do not change the values.
        /// </summary>
        internal override void Operate(char[][] values, char[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Both the written and the tested sentinels use CharValue, since input and result
                // are both char.
                char nullValue = _result.NullValue.CharValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (char)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (char)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (char) values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (char) values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each char code is widened to double exactly, so a row of 65 and 66 gives 131.0.
        /// </summary>
        internal override void Operate(char[][] values, double[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's DoubleValue.
                double nullValue = _result.NullValue.DoubleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Every char code up to 65535 fits float exactly, so small rows sum without rounding.
        /// </summary>
        internal override void Operate(char[][] values, float[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's SingleValue is written for null rows.
                float nullValue = _result.NullValue.SingleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each char code is converted to decimal exactly and the sum is taken in decimal.
        /// </summary>
        internal override void Operate(char[][] values, decimal[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's DecimalValue.
                decimal nullValue = _result.NullValue.DecimalValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.CharValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (decimal)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (decimal)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (decimal)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each double is cast to long before adding, which drops its fraction toward zero operand
        /// by operand: 1.6 plus 1.6 gives 1 + 1 = 2, not 3, and -1.5 becomes -1. Sentinels are
        /// compared as doubles through DoubleValue, so only an exact match counts as null.
        /// </summary>
        internal override void Operate(double[][] values, long[] res, int count)
        {
            if (_isParamAllowNull)
            {
                long nullValue = _result.NullValue.Int64Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The comparison uses the raw double before any truncation, so an input of
                        // 1.9 does not match a sentinel of 1.
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (long)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (long)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (long)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (long)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each double is truncated toward zero into int and the sum is taken in int, so 2.9 plus
        /// 2.9 gives 4.
        /// </summary>
        internal override void Operate(double[][] values, int[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's Int32Value, and the inputs are compared at
                // full double precision.
                int nullValue = _result.NullValue.Int32Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (int)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (int)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (int)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (int)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each double is truncated to short before adding, so 3.99 becomes 3 and -3.99 becomes -3.
        /// </summary>
        internal override void Operate(double[][] values, short[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's Int16Value is written for null rows.
                short nullValue = _result.NullValue.Int16Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (short)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (short)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (short)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (short)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each double is truncated toward zero into sbyte, then the values are added with wrapping
        /// into -128..127, so 100.7 plus 27.9 gives 100 + 27 = 127.
        /// </summary>
        internal override void Operate(double[][] values, sbyte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's SByteValue.
                sbyte nullValue = _result.NullValue.SByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (sbyte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (sbyte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (sbyte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (sbyte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each double is truncated toward zero into byte, so 255.9 becomes 255 and 0.5 becomes 0.
        /// Sums wrap modulo 256.
        /// </summary>
        internal override void Operate(double[][] values, byte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's ByteValue marks null rows.
                byte nullValue = _result.NullValue.ByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (byte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (byte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (byte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each double is cast to ushort, which drops the fraction, and that 16-bit value becomes
        /// the char code. So 65.7 becomes 65, and 1.2 plus 1.9 gives 1 + 1 = 2.
        /// </summary>
        internal override void Operate(double[][] values, char[] res, int count)
        {
            if (_isParamAllowNull)
            {
                char nullValue = _result.NullValue.CharValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (char)(ushort)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            // Adding char to char happens in int and narrows back to 16 bits, so
                            // codes 65535 and 2 give 1.
                            res[j] += (char)(ushort)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (char)(ushort)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (char)(ushort)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Plain double addition; the (double) casts leave the values unchanged. Results carry
        /// floating-point rounding, so 0.1 plus 0.2 gives 0.30000000000000004.
        /// </summary>
        internal override void Operate(double[][] values, double[] res, int count)
        {
            if (_isParamAllowNull)
            {
                double nullValue = _result.NullValue.DoubleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Null detection is an exact double equality against each column's
                        // DoubleValue, so a value that differs only by rounding is not null.
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (double)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (double)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (double)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each double is rounded to float before adding and the sum is taken in float, so
        /// precision is lost on each operand: 16777217.0 becomes 16777216. Doubles beyond float's
        /// range become infinity.
        /// </summary>
        internal override void Operate(double[][] values, float[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's SingleValue.
                float nullValue = _result.NullValue.SingleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (float)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (float)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (float)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (float)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each double is converted to decimal before adding, so the sum uses decimal arithmetic:
        /// 0.1 and 0.2 give 0.3. The conversion throws OverflowException for NaN, infinities or
        /// magnitudes beyond decimal's range, which ends the call.
        /// </summary>
        internal override void Operate(double[][] values, decimal[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's DecimalValue, and the double inputs are
                // tested before any conversion.
                decimal nullValue = _result.NullValue.DecimalValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DoubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (decimal)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (decimal)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (decimal)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each float is truncated toward zero into long, so 2.5 plus 2.5 gives 4. The input
        /// sentinels are compared as floats through SingleValue.
        /// </summary>
        internal override void Operate(float[][] values, long[] res, int count)
        {
            if (_isParamAllowNull)
            {
                long nullValue = _result.NullValue.Int64Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Float equality treats 0 and -0 as equal, so a sentinel of 0 also matches
                        // -0 inputs.
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (long)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (long)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (long)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (long)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each float is truncated to int before adding, so -0.9 becomes 0 and 7.99 becomes 7.
        /// </summary>
        internal override void Operate(float[][] values, int[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's Int32Value.
                int nullValue = _result.NullValue.Int32Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (int)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (int)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (int)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (int)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each float is truncated toward zero into short, then the values are added with 16-bit
        /// wrapping, so 1.5 plus 2.5 gives 1 + 2 = 3.
        /// </summary>
        internal override void Operate(float[][] values, short[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's Int16Value is the null marker.
                short nullValue = _result.NullValue.Int16Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (short)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (short)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (short)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (short)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each float is truncated toward zero into sbyte before the wrapping additions, so -1.7
        /// becomes -1.
        /// </summary>
        internal override void Operate(float[][] values, sbyte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's SByteValue.
                sbyte nullValue = _result.NullValue.SByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (sbyte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (sbyte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (sbyte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (sbyte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each float is truncated toward zero into byte, so 9.99 becomes 9. Sums wrap modulo 256.
        /// </summary>
        internal override void Operate(float[][] values, byte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's ByteValue marks null rows.
                byte nullValue = _result.NullValue.ByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (byte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (byte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (byte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each float is cast to ushort, dropping its fraction, and that value becomes the char
        /// code, so 66.4 becomes 66. Char additions wrap modulo 65536.
        /// </summary>
        internal override void Operate(float[][] values, char[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows are written with the result column's CharValue.
                char nullValue = _result.NullValue.CharValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (char)(ushort)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (char)(ushort)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (char)(ushort)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (char)(ushort)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each float is widened to double exactly and the sum is taken in double, so the float's
        /// own rounding shows: 0.1f plus 0.2f gives about 0.3000000045 rather than 0.3.
        /// </summary>
        internal override void Operate(float[][] values, double[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's DoubleValue. The sentinel test still compares
                // floats.
                double nullValue = _result.NullValue.DoubleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Plain float addition; the (float) casts do not change the values. Sums round to 24
        /// significant bits after each step, so 16777216 plus 1 stays 16777216.
        /// </summary>
        internal override void Operate(float[][] values, float[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Input and result are both float, so SingleValue supplies both the written and
                // the tested sentinels.
                float nullValue = _result.NullValue.SingleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (float)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (float)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (float)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (float)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each float is converted to decimal and the sum is taken in decimal. NaN, infinities and
        /// magnitudes beyond decimal's range throw OverflowException.
        /// </summary>
        internal override void Operate(float[][] values, decimal[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's DecimalValue.
                decimal nullValue = _result.NullValue.DecimalValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.SingleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (decimal)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (decimal)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (decimal)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal is converted to long by dropping its fraction toward zero, so 2.75 becomes
        /// 2 and -2.75 becomes -2. A decimal outside long's range throws OverflowException in
        /// either checked or unchecked code. Sentinels are compared by decimal value, so 1.0 and
        /// 1.00 both match a sentinel of 1.
        /// </summary>
        internal override void Operate(decimal[][] values, long[] res, int count)
        {
            if (_isParamAllowNull)
            {
                long nullValue = _result.NullValue.Int64Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Decimal equality ignores trailing zeros in the scale, so differently
                        // scaled values of the same number all count as null.
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (long)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (long)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (long)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (long)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal is truncated into int, and a value outside int's range throws
        /// OverflowException. The following int additions still wrap without throwing.
        /// </summary>
        internal override void Operate(decimal[][] values, int[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's Int32Value.
                int nullValue = _result.NullValue.Int32Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (int)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (int)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (int)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (int)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// After truncation, each decimal must lie within short's range or the conversion throws.
        /// The += then adds in int and narrows back, so 30000 plus 30000 stores -5536 without
        /// throwing.
        /// </summary>
        internal override void Operate(decimal[][] values, short[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's Int16Value is written for null rows.
                short nullValue = _result.NullValue.Int16Value;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (short)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (short)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (short)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (short)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal is truncated into sbyte, and a value such as 128 throws OverflowException.
        /// Sums of in-range values still wrap, so 100 plus 100 stores -56.
        /// </summary>
        internal override void Operate(decimal[][] values, sbyte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows receive the result column's SByteValue.
                sbyte nullValue = _result.NullValue.SByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (sbyte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (sbyte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (sbyte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (sbyte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// After truncation, each decimal converts to byte only if it lies in 0..255; otherwise
        /// OverflowException is thrown. Sums of valid bytes wrap, so 200 plus 100 stores 44.
        /// </summary>
        internal override void Operate(decimal[][] values, byte[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's ByteValue marks null rows.
                byte nullValue = _result.NullValue.ByteValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (byte)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (byte)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (byte)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal is truncated to a char code, and values outside 0..65535 throw
        /// OverflowException. Sums of valid codes wrap modulo 65536.
        /// </summary>
        internal override void Operate(decimal[][] values, char[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows are written with the result column's CharValue.
                char nullValue = _result.NullValue.CharValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (char)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (char)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (char)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal is converted to the nearest double and the sum is taken in double, so exact
        /// decimal fractions become binary approximations: 0.1 plus 0.2 gives 0.30000000000000004.
        /// </summary>
        internal override void Operate(decimal[][] values, double[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Null rows get the result column's DoubleValue, and the tests run on the exact
                // decimal inputs.
                double nullValue = _result.NullValue.DoubleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (double)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (double)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (double)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal is converted to the nearest float and the sum is taken in float, which
        /// keeps about 7 significant digits, so 123456789 becomes 123456792.
        /// </summary>
        internal override void Operate(decimal[][] values, float[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // The result column's SingleValue is the null marker.
                float nullValue = _result.NullValue.SingleValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = (float)values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += (float)values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = (float)values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += (float)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Decimals are added with no conversion, so fractions stay exact: 0.1 plus 0.2 gives 0.3.
        /// A sum beyond decimal's range throws OverflowException instead of wrapping.
        /// </summary>
        internal override void Operate(decimal[][] values, decimal[] res, int count)
        {
            if (_isParamAllowNull)
            {
                // Input and result are both decimal, so DecimalValue supplies the written sentinel
                // and every tested one.
                decimal nullValue = _result.NullValue.DecimalValue;
                for (int j = 0; j < count; j++)
                {
                    bool isNull = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.DecimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }

                    if (!isNull)
                    {
                        res[j] = values[0][j];
                        for (int i = 1; i < values.Length; i++)
                        {
                            res[j] += values[i][j];
                        }
                    }

                    if (_isAborted)
                        break;
                }
            }
            else
            {
                // The fast path is an exact decimal sum per row, stopped between rows once the
                // abort flag is set.
                for (int j = 0; j < count && !_isAborted; j++)
                {
                    res[j] = values[0][j];
                    for (int i = 1; i < values.Length; i++)
                    {
                        res[j] += values[i][j];
                    }
                }
            }
        }

        #endregion ** overrider
    }
}
