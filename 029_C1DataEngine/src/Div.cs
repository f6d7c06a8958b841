/*
 * Computes a row-by-row quotient of several numeric operand columns into one result array, as an
 * Operation named Div. Each Op overload takes a jagged array holding one inner array per operand
 * column, all of one element type, and writes count results of one target type. The overloads
 * cover nine operand types times nine result types. A row's result starts from the first operand,
 * converted to the result type, and is then divided by each later operand in turn, left to right.
 * When _allowNull is set, an operand equal to its column's null sentinel makes the whole row take
 * the result column's null sentinel, and that check runs before any division for the row.
 */
namespace C1.DataEngine
{
    using System.Reflection;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class Div : Operation
    {
        /// <summary>
        /// Binds the operand columns and the result column through the base constructor, then names
        /// the operation. The Op overloads index _columns by the same position as the inner arrays
        /// of values, so columns[k] must describe values[k]. The AllowNull and NullValue of each
        /// column drive the per-row null check, and the result column supplies the sentinel that
        /// null rows receive.
        /// </summary>
        public Div(ColumnImpl[] columns, string resultColumn) : base(columns, resultColumn) { _name = "Div"; }

        /// <summary>
        /// Sets only the name. Nothing here assigns _columns or _resultColumn, and every Op
        /// overload reads both of them when _allowNull is set.
        /// </summary>
        public Div() { _name = "Div"; }

        #region Overrides required by Operation (long operands)

        /// <summary>
        /// Divides long operands into long results with integer division, which truncates toward
        /// zero: operands 100, 7, 2 give 100/7 = 14, then 14/2 = 7, and -7 with 2 gives -3. A zero
        /// divisor in a row that reaches the division throws DivideByZeroException. Rows 0 to
        /// count-1 are written, so res and each values[j] need at least count entries, and values
        /// must hold at least one operand, because values[0] is always read.
        /// </summary>
        internal override void Op(long[][] values, long[] res, int count)
        {
            // With nulls allowed, every operand of every row is compared against its column's
            // sentinel; otherwise the plain loop further down runs without those comparisons.
            if (_allowNull)
            {
				// Read once before the loop, since every null row receives the same sentinel from
				// the result column.
				var nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // Set when some operand of row i is null, so that the division is skipped for
                    // that row.
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // A column that does not allow nulls is never treated as null, even if its
                        // value happens to equal its NullValue. The first match stops the scan, so
                        // a zero divisor in a later operand of a null row is never reached.
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    // Only a row with no null operand is divided; for example, operands 50, null,
                    // 0 yield the null sentinel rather than an exception.
                    if (!found)
                    {
                        // Starts from the first operand; with a single operand the result is that
                        // value unchanged.
                        res[i] = values[0][i];
                        // Divides left to right, so 100, 5, 2 means (100/5)/2 = 10, not 100/(5/2)
                        // = 50.
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				// Returns here so the unchecked loop below does not overwrite the null sentinels
				// just written.
				return;
            }
            // Same left-to-right division with no sentinel checks; every row is divided, so any
            // zero divisor throws.
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Casts each long operand to int before dividing, so in the default unchecked context only
        /// the low 32 bits survive: 4294967306 (2^32 + 10) becomes 10, and 4294967306 / 5 stores 2,
        /// not 858993461. Division is int division truncating toward zero. A divisor that is zero
        /// after the cast throws DivideByZeroException, including a long such as 4294967296, whose
        /// low 32 bits are all zero.
        /// </summary>
        internal override void Op(long[][] values, int[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sentinel is compared with the full 64-bit value, before any cast to
                        // int, so an operand that only truncates to the sentinel's low bits is not
                        // treated as null.
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (int)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (int)values[j][i];
                    }
                }
				return;
            }
            // The same casts apply here, so a row can divide by a long that was nonzero but
            // truncated to zero.
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (int)values[j][i];
            }
        }

        /// <summary>
        /// Casts each operand to short, keeping the low 16 bits: 70000 becomes 4464. The short
        /// compound division promotes both sides to int, divides with truncation and converts the
        /// quotient back to short. So -32768 divided by -1 gives 32768 in int and stores -32768; a
        /// divisor whose low 16 bits are zero, such as 65536, throws DivideByZeroException.
        /// </summary>
        internal override void Op(long[][] values, short[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (short)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (short)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (short)values[j][i];
            }
        }

        /// <summary>
        /// Casts each operand to sbyte, keeping the low 8 bits: 300 becomes 44 and 200 becomes -56,
        /// so 300 / 200 stores 44 / -56 = 0. Division runs in int after promotion and the quotient
        /// is narrowed back to sbyte. A divisor whose low 8 bits are zero, such as 256, throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(long[][] values, sbyte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (sbyte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (sbyte)values[j][i];
            }
        }

        /// <summary>
        /// Casts each operand to byte, keeping the low 8 bits, so negative operands wrap: -1
        /// becomes 255 and -3 becomes 253, giving 255 / 253 = 1 where long division would give 0.
        /// The division is done in int on the promoted bytes and fits back in a byte, since a
        /// quotient of two values in 1..255 cannot exceed its dividend.
        /// </summary>
        internal override void Op(long[][] values, byte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (byte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (byte)values[j][i];
            }
        }

        /// <summary>
        /// Casts each operand to char, keeping the low 16 bits as an unsigned code unit: -2 becomes
        /// 65534 and 65536 becomes 0. The char compound division promotes to int, divides and
        /// narrows back to char, so -2 / 2 stores 32767. A divisor that maps to 0 throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(long[][] values, char[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (char)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (char)values[j][i];
            }
        }

        /// <summary>
        /// Converts the first operand and each divisor to double, so the division keeps fractions:
        /// 7, 2 gives 3.5, and 1, 3, 3 gives about 0.1111. A zero divisor gives positive or
        /// negative infinity, or NaN for 0 / 0, instead of throwing. Longs beyond 2^53 may round on
        /// conversion, so 9007199254740993 becomes 9007199254740992 before dividing.
        /// </summary>
        internal override void Op(long[][] values, double[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (double)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (double)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (double)values[j][i];
            }
        }

        /// <summary>
        /// Converts to float before dividing, so only about 7 significant digits survive: 16777217
        /// converts to 16777216, while 7 / 2 still gives 3.5. A zero divisor yields infinity or NaN
        /// rather than an exception.
        /// </summary>
        internal override void Op(long[][] values, float[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (float)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (float)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (float)values[j][i];
            }
        }

        /// <summary>
        /// Converts each long to decimal exactly and divides with decimal arithmetic, which keeps
        /// up to 28 or 29 significant digits: 1, 3 gives 0.3333333333333333333333333333. A zero
        /// divisor throws DivideByZeroException, as decimal division does.
        /// </summary>
        internal override void Op(long[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (decimal)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (decimal)values[j][i];
            }
        }
        #endregion

        #region Overrides required by Operation (int operands)

        /// <summary>
        /// Widens each int operand to long without loss and divides in long, truncating toward
        /// zero: 7, -2 gives -3. Because the quotient is formed in long, int.MinValue / -1 gives
        /// 2147483648 here, a value that int could not hold.
        /// </summary>
        internal override void Op(int[][] values, long[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sentinel is read as an int, matching the operand type, and compared
                        // with the raw int value.
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Plain int division with truncation: 20, 3, 2 gives 20/3 = 6, then 6/2 = 3. The operands
        /// are already int, so nothing is converted before dividing, and a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(int[][] values, int[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Casts each int operand to short, keeping the low 16 bits, then divides with int
        /// promotion and narrows back: 65537 becomes 1, so 65537 / 1 stores 1, and 40000 becomes
        /// -25536, so 40000 / 2 stores -12768.
        /// </summary>
        internal override void Op(int[][] values, short[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (short)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (short)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (short)values[j][i];
            }
        }

        /// <summary>
        /// Casts each int to sbyte (low 8 bits) before dividing: 129 becomes -127 while 10 stays
        /// 10, so 129 / 10 stores -12 where int division would give 12.
        /// </summary>
        internal override void Op(int[][] values, sbyte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (sbyte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (sbyte)values[j][i];
            }
        }

        /// <summary>
        /// Casts each int to byte (low 8 bits), so -10 becomes 246, and 256 becomes 0, which throws
        /// DivideByZeroException when it is a divisor in a row that reaches the division. Quotients
        /// of byte values fit back into byte.
        /// </summary>
        internal override void Op(int[][] values, byte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (byte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (byte)values[j][i];
            }
        }

        /// <summary>
        /// Casts each int to char as an unsigned 16-bit value: -1 becomes 65535, so -1 / 2 stores
        /// 32767 rather than 0. Division is int division on the promoted code units, narrowed back
        /// to char.
        /// </summary>
        internal override void Op(int[][] values, char[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (char)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (char)values[j][i];
            }
        }

        /// <summary>
        /// Assigns the first int to the double result and then divides double by int; the int
        /// divisor is promoted, so the division is floating-point: 7, 2 gives 3.5 even though both
        /// operands are int. Every int converts exactly to double, and a zero divisor gives
        /// infinity or NaN instead of an exception.
        /// </summary>
        internal override void Op(int[][] values, double[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // No cast is needed here: int converts implicitly to double, and the
                        // double left side makes the next line divide in floating point.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Converts implicitly to float and divides in float: 1, 4 gives 0.25. Ints above 2^24 may
        /// round on conversion, so 16777217 becomes 16777216, and a zero divisor gives infinity or
        /// NaN.
        /// </summary>
        internal override void Op(int[][] values, float[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Converts each int exactly to decimal and divides in decimal: 10, 4 gives 2.5 and 2, 3
        /// gives 0.6666666666666666666666666667. Division by zero throws DivideByZeroException.
        /// </summary>
        internal override void Op(int[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (decimal)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (decimal)values[j][i];
            }
        }
        #endregion

        #region Overrides required by Operation (short operands)

        /// <summary>
        /// Widens shorts to long and divides in long with truncation; the null sentinel is compared
        /// as a short. The quotient cannot exceed 32768 in magnitude, reached only by -32768 / -1,
        /// so long always holds it.
        /// </summary>
        internal override void Op(short[][] values, long[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Both sides of this comparison are short values promoted to int, so only
                        // an exact match with the sentinel counts as null.
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Widens to int and divides in int: -32768, -1 gives 32768, which fits in int, and 9, 4
        /// gives 2. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(short[][] values, int[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Short compound division promotes both sides to int, divides and narrows to short, so
        /// -32768 / -1 is 32768 in int and is stored as -32768; every other pair of shorts gives a
        /// quotient that fits. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(short[][] values, short[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Casts shorts to sbyte (low 8 bits) before dividing: 1000 becomes -24 and 5 stays 5,
        /// giving -4 instead of 200. A divisor such as 256 becomes 0 and throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(short[][] values, sbyte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (sbyte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (sbyte)values[j][i];
            }
        }

        /// <summary>
        /// Casts shorts to byte (low 8 bits): -2 becomes 254, so -2 / 2 stores 127 instead of -1,
        /// and 512 becomes 0, which throws DivideByZeroException as a divisor.
        /// </summary>
        internal override void Op(short[][] values, byte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (byte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (byte)values[j][i];
            }
        }

        /// <summary>
        /// Casts shorts to char, reading negatives as unsigned code units: -1 becomes 65535 and
        /// -32768 becomes 32768, so -32768 / 2 stores 16384 rather than -16384.
        /// </summary>
        internal override void Op(short[][] values, char[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (char)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (char)values[j][i];
            }
        }

        /// <summary>
        /// Widens to double, which is exact for every short, and divides in floating point, since
        /// the double left side promotes each short divisor: 1, 8 gives 0.125. Zero divisors yield
        /// infinity or NaN.
        /// </summary>
        internal override void Op(short[][] values, double[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Widens each short to float, exact across the whole short range, and divides in float: 5,
        /// 2 gives 2.5; a zero divisor gives infinity or NaN.
        /// </summary>
        internal override void Op(short[][] values, float[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Converts shorts to decimal and divides in decimal: 1, 8 gives 0.125, and a zero divisor
        /// throws DivideByZeroException.
        /// </summary>
        internal override void Op(short[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (decimal)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (decimal)values[j][i];
            }
        }
        #endregion

        #region Overrides required by Operation (sbyte operands)

        /// <summary>
        /// Widens sbytes to long and divides with long truncation; -128, -1 gives 128, and the null
        /// sentinel is compared as an sbyte.
        /// </summary>
        internal override void Op(sbyte[][] values, long[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sentinel is read as an sbyte so it matches the operand width; a
                        // sentinel stored only in another width of the NullValue is not consulted
                        // here.
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Widens to int and divides with truncation: -7, 2 gives -3; a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(sbyte[][] values, int[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Short compound division of widened sbytes: both sides promote to int, and any quotient
        /// of sbyte values, at most 128 in magnitude, fits in short.
        /// </summary>
        internal override void Op(sbyte[][] values, short[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// sbyte compound division: operands are promoted to int and the quotient narrowed back, so
        /// -128 / -1 gives 128 in int and stores -128; all other quotients fit.
        /// </summary>
        internal override void Op(sbyte[][] values, sbyte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Casts each sbyte to byte, so negatives wrap: -128 becomes 128 and -2 becomes 254, so
        /// -128 / -2 stores 0 instead of 64.
        /// </summary>
        internal override void Op(sbyte[][] values, byte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (byte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (byte)values[j][i];
            }
        }

        /// <summary>
        /// Casts each sbyte to char, carrying the sign into all 16 bits: -1 becomes 65535, so -1 /
        /// 3 stores 21845 rather than 0.
        /// </summary>
        internal override void Op(sbyte[][] values, char[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (char)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (char)values[j][i];
            }
        }

        /// <summary>
        /// Promotes sbytes to double and divides in floating point: -1, 4 gives -0.25; zero
        /// divisors give infinity or NaN.
        /// </summary>
        internal override void Op(sbyte[][] values, double[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Promotes sbytes to float, exact for every sbyte value, and divides in float: 3, 4 gives
        /// 0.75; a zero divisor gives infinity or NaN.
        /// </summary>
        internal override void Op(sbyte[][] values, float[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Converts to decimal and divides in decimal: -5, 2 gives -2.5, and a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(sbyte[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (decimal)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (decimal)values[j][i];
            }
        }
        #endregion

        #region Overrides required by Operation (byte operands)

        /// <summary>
        /// Widens bytes to long and divides in long; the explicit long cast on the divisor changes
        /// nothing, since byte already widens implicitly. Results stay within 0..255.
        /// </summary>
        internal override void Op(byte[][] values, long[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sentinel is read as a byte and compared with each raw operand byte.
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (long)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (long)values[j][i];
            }
        }

        /// <summary>
        /// Widens bytes to int and divides with truncation: 255, 2 gives 127; the null sentinel is
        /// compared as a byte.
        /// </summary>
        internal override void Op(byte[][] values, int[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Short compound division on bytes: promoted to int, divided and narrowed to short;
        /// quotients stay within 0..255 and always fit.
        /// </summary>
        internal override void Op(byte[][] values, short[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Casts each byte to sbyte before dividing, so values above 127 become negative: 200
        /// becomes -56, and 200 / 7 stores -8 instead of 28.
        /// </summary>
        internal override void Op(byte[][] values, sbyte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (sbyte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (sbyte)values[j][i];
            }
        }

        /// <summary>
        /// Byte compound division promotes to int, truncates and narrows back; quotients never
        /// exceed the dividend, so nothing wraps. 9, 2 gives 4, and a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(byte[][] values, byte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Casts bytes to char as code units 0..255 and divides with int promotion: 65, 5 stores
        /// 13.
        /// </summary>
        internal override void Op(byte[][] values, char[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (char)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (char)values[j][i];
            }
        }

        /// <summary>
        /// Promotes bytes to double and divides in floating point: 1, 2, 2 gives 0.25; zero
        /// divisors give infinity or NaN.
        /// </summary>
        internal override void Op(byte[][] values, double[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Promotes bytes to float and divides in float: 7, 2 gives 3.5; zero divisors give
        /// infinity or NaN.
        /// </summary>
        internal override void Op(byte[][] values, float[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Converts bytes to decimal and divides: 1, 3 gives 0.3333333333333333333333333333, and a
        /// zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(byte[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (decimal)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (decimal)values[j][i];
            }
        }
        #endregion

        #region Overrides required by Operation (char operands)

        /// <summary>
        /// Widens char code units 0..65535 to long and divides in long, so code unit 65 divided by
        /// 5 gives 13. The explicit long cast on the divisor changes nothing, since char widens
        /// implicitly.
        /// </summary>
        internal override void Op(char[][] values, long[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sentinel is read as a char, so null matching compares code units
                        // exactly.
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (long)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (long)values[j][i];
            }
        }

        /// <summary>
        /// Widens chars to int and divides with truncation: 65535, 2 gives 32767; a zero code unit
        /// as divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(char[][] values, int[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Casts chars to short, so code units above 32767 turn negative: 65535 becomes -1, and
        /// 65535 / 5 stores 0 rather than 13107.
        /// </summary>
        internal override void Op(char[][] values, short[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (short)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (short)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (short)values[j][i];
            }
        }

        /// <summary>
        /// Casts chars to sbyte (low 8 bits): 300 becomes 44, and 256 becomes 0, which throws
        /// DivideByZeroException as a divisor.
        /// </summary>
        internal override void Op(char[][] values, sbyte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (sbyte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (sbyte)values[j][i];
            }
        }

        /// <summary>
        /// Casts chars to byte (low 8 bits): 511 becomes 255 and 258 becomes 2, so 511 / 258 stores
        /// 127 rather than 1.
        /// </summary>
        internal override void Op(char[][] values, byte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (byte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (byte)values[j][i];
            }
        }

        /// <summary>
        /// char compound division promotes both code units to int, truncates and narrows back: 100,
        /// 7 stores 14; quotients never exceed the dividend, so they fit.
        /// </summary>
        internal override void Op(char[][] values, char[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Promotes chars to double and divides in floating point: 1, 2 gives 0.5; zero divisors
        /// give infinity or NaN.
        /// </summary>
        internal override void Op(char[][] values, double[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Promotes chars to float, exact for 0..65535, and divides in float: 3, 2 gives 1.5.
        /// </summary>
        internal override void Op(char[][] values, float[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }

        /// <summary>
        /// Converts chars to decimal and divides in decimal: 10, 4 gives 2.5, and a zero divisor
        /// throws DivideByZeroException.
        /// </summary>
        internal override void Op(char[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (decimal)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (decimal)values[j][i];
            }
        }
        #endregion

        #region Overrides required by Operation (double operands)

        /// <summary>
        /// Converts each double to long before dividing, discarding fractions toward zero: 9.9 and
        /// 2.9 become 9 and 2, so the row stores 4 while the real quotient is about 3.41. Divisors
        /// strictly between -1 and 1 become 0 and throw DivideByZeroException.
        /// </summary>
        internal override void Op(double[][] values, long[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The null check compares raw doubles with exact equality, before any
                        // truncation, so 2.0 and 2.0000001 are different values here.
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // Truncation happens per operand, before dividing, not once on the final
                        // quotient.
                        res[i] = (long)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (long)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (long)values[j][i];
            }
        }

        /// <summary>
        /// Truncates each double to int before dividing: 10.7 and 3.6 become 10 and 3, storing 3
        /// where the real quotient is about 2.97. A divisor such as 0.5 becomes 0 and throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(double[][] values, int[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (int)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (int)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (int)values[j][i];
            }
        }

        /// <summary>
        /// Converts each double to short by truncation and divides with int promotion: -7.5 and 2.2
        /// become -7 and 2, storing -3.
        /// </summary>
        internal override void Op(double[][] values, short[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (short)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (short)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (short)values[j][i];
            }
        }

        /// <summary>
        /// Truncates doubles to sbyte before dividing: 100.9 and 3.1 become 100 and 3, storing 33.
        /// </summary>
        internal override void Op(double[][] values, sbyte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (sbyte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (sbyte)values[j][i];
            }
        }

        /// <summary>
        /// Truncates doubles to byte before dividing: 255.9 and 16.5 become 255 and 16, storing 15.
        /// </summary>
        internal override void Op(double[][] values, byte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (byte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (byte)values[j][i];
            }
        }

        /// <summary>
        /// Converts each double through ushort to char, truncating toward zero: 65.8 and 2.0 become
        /// 65 and 2, storing 32. Values between 0 and 1 become 0, so such a divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(double[][] values, char[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The ushort step gives the unsigned 16-bit code unit that char then holds
                        // unchanged.
                        res[i] = (char)(ushort)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (char)(ushort)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(ushort)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (char)(ushort)values[j][i];
            }
        }

        /// <summary>
        /// Divides doubles directly; the casts to double change nothing. 1.0, 4.0 gives 0.25, a
        /// zero divisor gives infinity or NaN, and the null check uses exact double equality
        /// against the sentinel.
        /// </summary>
        internal override void Op(double[][] values, double[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (double)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (double)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (double)values[j][i];
            }
        }

        /// <summary>
        /// Narrows each double to float before dividing, rounding to float precision; a value such
        /// as 1e39 lies beyond float range and becomes infinity, so 1e39 / 10 stores infinity.
        /// </summary>
        internal override void Op(double[][] values, float[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The divisor is narrowed too, so both sides of the division carry float
                        // rounding.
                        res[i] = (float)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (float)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (float)values[j][i];
            }
        }

        /// <summary>
        /// Converts each double to decimal, which throws OverflowException for NaN, infinity or
        /// magnitudes beyond decimal range, then divides in decimal: 1.5, 0.5 gives 3. A zero
        /// divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(double[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // This conversion can throw before any division, so one unconvertible
                        // operand stops the whole call partway through res.
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (decimal)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (decimal)values[j][i];
            }
        }
        #endregion

        #region Overrides required by Operation (float operands)

        /// <summary>
        /// Truncates floats to long before dividing: 9.9 and 2.9 become 9 and 2, storing 4.
        /// Divisors strictly between -1 and 1 become 0 and throw DivideByZeroException.
        /// </summary>
        internal override void Op(float[][] values, long[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The float sentinel is compared with each raw float operand using exact
                        // equality, before truncation.
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (long)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (long)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (long)values[j][i];
            }
        }

        /// <summary>
        /// Truncates each float to int before dividing: -8.6 and 3.2 become -8 and 3, storing -2.
        /// </summary>
        internal override void Op(float[][] values, int[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (int)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (int)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (int)values[j][i];
            }
        }

        /// <summary>
        /// Truncates floats to short: 1000.5 and 0.9 become 1000 and 0, so that row throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(float[][] values, short[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (short)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (short)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (short)values[j][i];
            }
        }

        /// <summary>
        /// Truncates floats to sbyte before dividing: 12.7 and 4.0 become 12 and 4, storing 3.
        /// </summary>
        internal override void Op(float[][] values, sbyte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (sbyte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (sbyte)values[j][i];
            }
        }

        /// <summary>
        /// Truncates floats to byte before dividing: 200.2 and 3.9 become 200 and 3, storing 66.
        /// </summary>
        internal override void Op(float[][] values, byte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (byte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (byte)values[j][i];
            }
        }

        /// <summary>
        /// Converts each float through ushort to char, truncating fractions: 97.5 and 10.0 become
        /// 97 and 10, storing 9.
        /// </summary>
        internal override void Op(float[][] values, char[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The ushort step yields the unsigned 16-bit value that char then holds.
                        res[i] = (char)(ushort)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (char)(ushort)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)(ushort)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (char)(ushort)values[j][i];
            }
        }

        /// <summary>
        /// Widens each float to double exactly and divides in double, so the float representation
        /// error carries over: 0.1f becomes 0.100000001490116..., and 1.0f / 0.1f gives about
        /// 9.99999985 rather than 10.
        /// </summary>
        internal override void Op(float[][] values, double[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (double)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (double)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (double)values[j][i];
            }
        }

        /// <summary>
        /// Divides in float; the casts change nothing. 1, 3 gives 0.33333334, and a zero divisor
        /// gives infinity or NaN.
        /// </summary>
        internal override void Op(float[][] values, float[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (float)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (float)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (float)values[j][i];
            }
        }

        /// <summary>
        /// Converts floats to decimal, which throws OverflowException for NaN, infinity or values
        /// beyond decimal range, then divides in decimal: 2.5, 0.5 gives 5. A zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(float[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (decimal)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (decimal)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (decimal)values[j][i];
            }
        }
        #endregion

        #region Overrides required by Operation (decimal operands)

        /// <summary>
        /// Truncates each decimal to long before dividing: 9.99 and 2.5 become 9 and 2, storing 4.
        /// Decimals outside the long range throw OverflowException on conversion, and a divisor
        /// strictly between -1 and 1 becomes 0 and throws DivideByZeroException.
        /// </summary>
        internal override void Op(decimal[][] values, long[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Decimal equality compares numeric value, so a sentinel of 1.0 also
                        // matches an operand stored as 1.00.
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (long)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (long)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (long)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (long)values[j][i];
            }
        }

        /// <summary>
        /// Truncates decimals to int, throwing OverflowException outside the int range: 7.5 and
        /// -2.5 become 7 and -2, storing -3.
        /// </summary>
        internal override void Op(decimal[][] values, int[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (int)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (int)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (int)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (int)values[j][i];
            }
        }

        /// <summary>
        /// Truncates decimals to short, throwing OverflowException outside -32768..32767 instead of
        /// wrapping: 40000 throws, while 300.9 and 4 give 75.
        /// </summary>
        internal override void Op(decimal[][] values, short[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (short)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (short)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (short)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (short)values[j][i];
            }
        }

        /// <summary>
        /// Truncates decimals to sbyte, throwing OverflowException outside -128..127 rather than
        /// wrapping: 200 throws, while 100.5 and 3 give 33.
        /// </summary>
        internal override void Op(decimal[][] values, sbyte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (sbyte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (sbyte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (sbyte)values[j][i];
            }
        }

        /// <summary>
        /// Truncates decimals to byte, throwing OverflowException outside 0..255, so a negative
        /// operand throws: 255 and 4.9 give 63.
        /// </summary>
        internal override void Op(decimal[][] values, byte[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (byte)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (byte)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (byte)values[j][i];
            }
        }

        /// <summary>
        /// Converts decimals to char, truncating fractions and throwing OverflowException outside
        /// 0..65535: 66.6 and 3 give 22.
        /// </summary>
        internal override void Op(decimal[][] values, char[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (char)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (char)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (char)values[j][i];
            }
        }

        /// <summary>
        /// Converts decimals to double, which may round past about 15 to 17 significant digits,
        /// then divides in double: 1, 8 gives 0.125. A zero divisor gives infinity or NaN instead
        /// of throwing.
        /// </summary>
        internal override void Op(decimal[][] values, double[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (double)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (double)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (double)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (double)values[j][i];
            }
        }

        /// <summary>
        /// Converts decimals to float, keeping about 7 significant digits, and divides in float:
        /// 123456789 becomes 123456792 before dividing.
        /// </summary>
        internal override void Op(decimal[][] values, float[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = (float)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= (float)values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = (float)values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= (float)values[j][i];
            }
        }

        /// <summary>
        /// Divides decimals directly, keeping up to 28 or 29 significant digits: 10, 4 gives 2.5
        /// and 1, 3 gives 0.3333333333333333333333333333. A zero divisor throws
        /// DivideByZeroException, and a quotient beyond decimal range throws OverflowException.
        /// </summary>
        internal override void Op(decimal[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
				var nullValue = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Matching uses decimal value equality, the same rule as the other
                        // decimal-operand overloads.
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nullValue;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                            res[i] /= values[j][i];
                    }
                }
				return;
            }
            for (int i = 0; i < count; i++)
            {
                res[i] = values[0][i];
                for (int j = 1; j < values.Length; j++)
                    res[i] /= values[j][i];
            }
        }
        #endregion
    }
}
