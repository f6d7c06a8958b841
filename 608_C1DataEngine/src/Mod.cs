/*
 * Computes a row-by-row remainder across several input columns and writes one result per row: the
 * first column's value is divided by the second, that remainder by the third, and so on from left
 * to right. There is one Operate override for each pairing of input element type (long, int,
 * short, sbyte, byte, char, double, float, decimal) with result element type. Each override
 * converts the operands toward the result element type before applying %, so the result type, not
 * the input type, decides the arithmetic, its rounding and its behaviour on a zero divisor. When
 * nulls are allowed, a row whose value in any nullable input equals that column's null sentinel
 * gets the result column's sentinel instead of a remainder. Every loop checks the inherited stop
 * flag before each row, so a stop request ends the batch early and leaves the later result slots
 * unwritten.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Remainder operation over a list of input columns. It relies on inherited state: _columns
    /// supplies the null sentinel for the value array at the same index, _colRes supplies the
    /// sentinel written for null rows, _allowNull chooses between the checking and non-checking
    /// loops, and _bStop cancels a running batch. The value arrays passed to Operate must be in the
    /// same order as _columns, because values[j] is tested only against _columns[j].
    /// </summary>
    internal class Mod :ColumnOperation
    {
        /// <summary>
        /// Hands the input columns and the result column's name to the base unchanged, then sets
        /// the operation name. The order of the value arrays later passed to Operate has to match
        /// the order of the input columns, because the null check pairs them by index.
        /// </summary>
        public Mod(ColumnImpl[] columns, string resultColumn)
          : base(columns,resultColumn)
        {
          this._name = "Mod";
        }

        /// <summary>
        /// Parameterless form that leaves column setup to the base; it sets the same operation
        /// name, so either constructor gives an instance that reports "Mod".
        /// </summary>
        public Mod()
          : base()
        {
          this._name = "Mod";
        }

        /// <summary>
        /// Fills res[0..count) with the left-to-right remainder of each row: for the row values 17,
        /// 5, 2 the result is (17 % 5) % 2 = 2 % 2 = 0. The values array must hold at least one
        /// array, and res and every values[j] need at least count entries. With a single input
        /// column the first value is simply copied through. The sign follows the dividend, so -7 %
        /// 3 is -1 and 7 % -3 is 1. A zero divisor throws DivideByZeroException and aborts the
        /// batch.
        /// </summary>
        internal override void Operate(long[][] values, long[] res, int count)
        {
            // The null mode is chosen once per call rather than once per row, so the sentinel scan
            // costs nothing when nulls are disallowed. Apart from the sentinel handling, both
            // branches compute the same remainder.
            if (this._allowNull)
            {
                // Read once before the loop. Every row that holds a null in any nullable input
                // receives this value instead of a remainder.
                long nullRet = this._colRes.NullValue.Int64Value;
                // _bStop is tested before each row, so a stop request takes effect between rows.
                // Rows from that point on are left as they were in res.
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // A column counts as null only if it allows nulls and its sentinel, read
                        // as Int64 to match this overload's input type, equals the row's value.
                        // The first match writes the result sentinel, and the break skips the
                        // remaining columns.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int64Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    // Null rows skip the arithmetic entirely, so a sentinel value is never used as
                    // a dividend or a divisor.
                    if (hasNull) continue;

                    // res[i] doubles as the running accumulator: it starts as the first column's
                    // value, and each later column replaces it with the remainder so far.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                // Same fold without the sentinel scan. Every value, including one that happens to
                // equal a column's sentinel, is used as an ordinary number.
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }


        /// <summary>
        /// Int32 result from long inputs. Both the first value and each divisor are cast to int
        /// before %, so the low 32 bits decide the result. With unchecked conversion (the C#
        /// default), 4294967301 becomes 5, so the row 4294967301, 3 yields 5 % 3 = 2, whereas the
        /// long remainder would be 0. A divisor whose low 32 bits are all zero, such as 4294967296,
        /// becomes 0 and throws DivideByZeroException.
        /// </summary>
        internal override void Operate(long[][] values, int[] res, int count)
        {
            if (this._allowNull)
            {
                int nullRet = this._colRes.NullValue.Int32Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Null detection compares the full 64-bit value against the column's Int64
                        // sentinel before any narrowing, so two inputs that share low bits are not
                        // confused.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int64Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (int)values[0][i];
                    // int % int needs no cast back. Its magnitude is below that of the divisor, so
                    // the accumulator always stays within int.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % (int)values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % (int)values[j][i];
                }
            }
        }


        /// <summary>
        /// Works in 16 bits. Each operand is cast to short, the % is evaluated in int by C#
        /// promotion, and the result is cast back; the result always fits, because it is smaller in
        /// magnitude than the divisor. For example, 70005 becomes (short) 4469, so the row 70005,
        /// 10 gives 9, while the long remainder would be 5.
        /// </summary>
        internal override void Operate(long[][] values, short[] res, int count)
        {
            if (this._allowNull)
            {
                // The written sentinel comes from the result column's Int16 value and does not
                // depend on the inputs' Int64 sentinels.
                short nullRet = this._colRes.NullValue.Int16Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int64Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Narrows each long to sbyte, taking the low 8 bits as a signed value, so values in
        /// 128..255 turn negative. The row 200, 7 becomes -56 % 7 = 0, while the long remainder is
        /// 4. The sign of the narrowed dividend then fixes the sign of the result: 201, 7 gives -55
        /// % 7 = -6.
        /// </summary>
        internal override void Operate(long[][] values, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                sbyte nullRet = this._colRes.NullValue.SByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int64Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The accumulator starts as the narrowed first value. The divisors are
                    // narrowed the same way inside the loop, so all operands share the 8-bit
                    // range.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Each operand is reduced modulo 256 by the byte cast. The row 1000, 300 becomes 232 and
        /// 44, and 232 % 44 = 12. Negative inputs wrap to large bytes (-1 becomes 255), so a result
        /// in this overload is never negative.
        /// </summary>
        internal override void Operate(long[][] values, byte[] res, int count)
        {
            if (this._allowNull)
            {
                byte nullRet = this._colRes.NullValue.ByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int64Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (byte)values[0][i];
                    // byte % byte is evaluated as int and cast back. The remainder of two values
                    // in 0..255 always fits in a byte.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Treats each value as a UTF-16 code unit, keeping its low 16 bits as an unsigned number.
        /// The row 65601, 100 becomes 65 % 100 = 65, which is the code unit 'A'. The result is a
        /// char, not a digit string.
        /// </summary>
        internal override void Operate(long[][] values, char[] res, int count)
        {
            if (this._allowNull)
            {
                // The result column's CharValue is the code unit written for null rows.
                char nullRet = this._colRes.NullValue.CharValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int64Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Each long is converted to double before %, so the arithmetic follows floating-point
        /// rules. Longs beyond 2^53 may round on conversion; 9007199254740993 becomes
        /// 9007199254740992. A zero divisor does not throw here: x % 0.0 yields NaN, which is
        /// stored as the row's result.
        /// </summary>
        internal override void Operate(long[][] values, double[] res, int count)
        {
            if (this._allowNull)
            {
                double nullRet = this._colRes.NullValue.DoubleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int64Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (double)values[0][i];
                    // C# % on doubles uses truncated division, like fmod, rather than
                    // Math.IEEERemainder: 7 % 4 is 3 here, while IEEERemainder(7, 4) is -1.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Converts each long to float, which carries a 24-bit significand, so longs above 16777216
        /// may round before the remainder is taken. The row 16777217, 2 is computed as 16777216 % 2
        /// = 0, although the exact remainder is 1. A zero divisor gives NaN rather than an
        /// exception.
        /// </summary>
        internal override void Operate(long[][] values, float[] res, int count)
        {
            if (this._allowNull)
            {
                float nullRet = this._colRes.NullValue.SingleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int64Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The first value is converted once here. Each divisor is converted inside the
                    // loop, so every operand goes through the same rounding.
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Decimal represents every long exactly, so each result equals the long remainder, with
        /// the sign taken from the dividend. A zero divisor throws DivideByZeroException, as in the
        /// integer overloads.
        /// </summary>
        internal override void Operate(long[][] values, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                // Taken from the result column's DecimalValue and written unchanged for every null
                // row.
                decimal nullRet = this._colRes.NullValue.DecimalValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int64Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Int inputs widen to long without loss, so the running remainder is a long and no value
        /// is narrowed. For example, -13, 4 gives -1, the same as in int.
        /// </summary>
        internal override void Operate(int[][] values, long[] res, int count)
        {
            if (this._allowNull)
            {
                long nullRet = this._colRes.NullValue.Int64Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Sentinels are read through Int32Value to match the int arrays, and the
                        // comparison is exact.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int32Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }


        /// <summary>
        /// Same-type remainder with no conversion at all: the row 100, 30, 7 gives 100 % 30 = 10,
        /// then 10 % 7 = 3.
        /// </summary>
        internal override void Operate(int[][] values, int[] res, int count)
        {
            if (this._allowNull)
            {
                int nullRet = this._colRes.NullValue.Int32Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int32Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // Once the accumulator is smaller in magnitude than a later divisor, that step
                    // leaves it unchanged; for example, 3 % 50 stays 3.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }


        /// <summary>
        /// Casts each int to short first, so values outside -32768..32767 wrap. 40000 becomes
        /// -25536, and the row 40000, 7 yields -25536 % 7 = 0, while the int remainder is 2.
        /// </summary>
        internal override void Operate(int[][] values, short[] res, int count)
        {
            if (this._allowNull)
            {
                short nullRet = this._colRes.NullValue.Int16Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The null check runs on the unnarrowed int values against the Int32
                        // sentinel, before any wrapping takes place.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int32Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Keeps only the low 8 bits as a signed value: 130 becomes -126, so the row 130, 5 gives
        /// -126 % 5 = -1 rather than 0.
        /// </summary>
        internal override void Operate(int[][] values, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                sbyte nullRet = this._colRes.NullValue.SByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int32Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The accumulator's sign after this cast decides the sign of every later step,
                    // because % follows the dividend.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Reduces each int modulo 256, so 511 becomes 255 and the row 511, 10 gives 255 % 10 = 5,
        /// while the int remainder is 1. Negative ints wrap to 0..255, so results are never
        /// negative.
        /// </summary>
        internal override void Operate(int[][] values, byte[] res, int count)
        {
            if (this._allowNull)
            {
                byte nullRet = this._colRes.NullValue.ByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int32Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (byte)values[0][i];
                    // The divisor is cast to byte before %. A divisor that is a multiple of 256
                    // therefore becomes 0 and throws DivideByZeroException.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Takes the low 16 bits of each int as an unsigned code unit, so -1 becomes 65535 and the
        /// row -1, 10 gives 65535 % 10 = 5.
        /// </summary>
        internal override void Operate(int[][] values, char[] res, int count)
        {
            if (this._allowNull)
            {
                char nullRet = this._colRes.NullValue.CharValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int32Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (char)values[0][i];
                    // Casting the int-promoted remainder back to char cannot lose bits, because it
                    // lies in 0..65534.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Every int is exact in double, so results match the integer remainders. The only
        /// difference is a zero divisor, which makes the row NaN instead of throwing.
        /// </summary>
        internal override void Operate(int[][] values, double[] res, int count)
        {
            if (this._allowNull)
            {
                double nullRet = this._colRes.NullValue.DoubleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int32Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The first value is widened exactly here, and each divisor in the loop below
                    // is widened the same way.
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Ints whose magnitude exceeds 2^24 may round when converted to float. The row 16777217,
        /// 10 is computed as 16777216 % 10 = 6 rather than 7. A zero divisor yields NaN.
        /// </summary>
        internal override void Operate(int[][] values, float[] res, int count)
        {
            if (this._allowNull)
            {
                float nullRet = this._colRes.NullValue.SingleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The null scan compares the original int values against the Int32
                        // sentinels, so float rounding cannot affect which rows count as null.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int32Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Decimal holds every int exactly, so the result equals the int remainder. A zero divisor
        /// throws DivideByZeroException and stops the whole call.
        /// </summary>
        internal override void Operate(int[][] values, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                decimal nullRet = this._colRes.NullValue.DecimalValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int32Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The dividend is converted here and each divisor in the loop below, so the
                    // whole fold runs in decimal.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Shorts widen to long without loss, so this matches the 16-bit remainder exactly: -300, 7
        /// gives -6. Null rows are detected through each column's Int16 sentinel.
        /// </summary>
        internal override void Operate(short[][] values, long[] res, int count)
        {
            if (this._allowNull)
            {
                long nullRet = this._colRes.NullValue.Int64Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Int16Value is compared against the short element, so the sentinel lives
                        // in the input column's own width.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int16Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }


        /// <summary>
        /// Widens each short to int implicitly. The remainder is the same as 16-bit arithmetic
        /// would give, because no value leaves the short range.
        /// </summary>
        internal override void Operate(short[][] values, int[] res, int count)
        {
            if (this._allowNull)
            {
                int nullRet = this._colRes.NullValue.Int32Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int16Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // No cast is needed on either side: short values widen to int, and the int
                    // accumulator holds every result.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }


        /// <summary>
        /// The operands need no narrowing. The cast only returns the int-promoted result to short,
        /// and that always fits because the result is smaller in magnitude than the divisor.
        /// </summary>
        internal override void Operate(short[][] values, short[] res, int count)
        {
            if (this._allowNull)
            {
                short nullRet = this._colRes.NullValue.Int16Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int16Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // For example, 1000, 300, 7 gives 1000 % 300 = 100, then 100 % 7 = 2.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % values[j][i]);
                }
            }
        }


        /// <summary>
        /// Narrows each short to sbyte by keeping its low 8 bits: 300 becomes 44, so the row 300, 7
        /// gives 44 % 7 = 2, while the short remainder is 6.
        /// </summary>
        internal override void Operate(short[][] values, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                sbyte nullRet = this._colRes.NullValue.SByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int16Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Both the dividend here and each divisor below are narrowed, so a divisor
                    // such as 256, whose low byte is zero, throws DivideByZeroException.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Reduces each short modulo 256 as an unsigned byte: -2 becomes 254, so the row -2, 100
        /// gives 54. Results are therefore always in 0..255.
        /// </summary>
        internal override void Operate(short[][] values, byte[] res, int count)
        {
            if (this._allowNull)
            {
                byte nullRet = this._colRes.NullValue.ByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int16Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (byte)values[0][i];
                    // byte % byte is computed in int and cast back, which always fits.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Reinterprets each short's 16 bits as an unsigned code unit. Non-negative shorts keep
        /// their value, and negative ones map to 32768..65535 (-1 becomes 65535).
        /// </summary>
        internal override void Operate(short[][] values, char[] res, int count)
        {
            if (this._allowNull)
            {
                char nullRet = this._colRes.NullValue.CharValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int16Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (char)values[0][i];
                    // Both operands are code units in 0..65535, so the int remainder is
                    // non-negative and fits in char.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Every short is exact in double, so the result matches the short remainder. A zero
        /// divisor gives NaN instead of an exception.
        /// </summary>
        internal override void Operate(short[][] values, double[] res, int count)
        {
            if (this._allowNull)
            {
                double nullRet = this._colRes.NullValue.DoubleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sentinel comparison stays in short, before any conversion to double.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int16Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Every short is exact in float (24-bit significand), so there is no rounding here. A zero
        /// divisor yields NaN.
        /// </summary>
        internal override void Operate(short[][] values, float[] res, int count)
        {
            if (this._allowNull)
            {
                float nullRet = this._colRes.NullValue.SingleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int16Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (float)values[0][i];
                    // Each step's cast back to float keeps the accumulator in single precision.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Decimal holds every short exactly. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Operate(short[][] values, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                decimal nullRet = this._colRes.NullValue.DecimalValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.Int16Value == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The fold runs in decimal from the first value onward, so the result keeps
                    // the dividend's sign: -9, 4 gives -1.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Widens sbyte inputs to long. Results equal the 8-bit remainders: -100, 30 gives -10.
        /// </summary>
        internal override void Operate(sbyte[][] values, long[] res, int count)
        {
            if (this._allowNull)
            {
                long nullRet = this._colRes.NullValue.Int64Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Null detection uses each column's SByteValue sentinel, compared in the
                        // sbyte's own range.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }


        /// <summary>
        /// Implicit widening of sbyte to int. No narrowing occurs, so the result is exact.
        /// </summary>
        internal override void Operate(sbyte[][] values, int[] res, int count)
        {
            if (this._allowNull)
            {
                int nullRet = this._colRes.NullValue.Int32Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // sbyte divisors widen to int in the % expression, so no explicit cast is
                    // needed.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }


        /// <summary>
        /// Widens sbyte to short for storage. The % itself runs in int, and the cast back cannot
        /// overflow.
        /// </summary>
        internal override void Operate(sbyte[][] values, short[] res, int count)
        {
            if (this._allowNull)
            {
                short nullRet = this._colRes.NullValue.Int16Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Starting from the widened first value, each step keeps a magnitude no larger
                    // than the previous divisor.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % values[j][i]);
                }
            }
        }


        /// <summary>
        /// Same-type remainder computed in int by promotion. Even -128 % -1 is evaluated in int as
        /// 0, so it produces no overflow.
        /// </summary>
        internal override void Operate(sbyte[][] values, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                sbyte nullRet = this._colRes.NullValue.SByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // The cast back to sbyte is lossless, because the int remainder is smaller in
                    // magnitude than an sbyte divisor.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % values[j][i]);
                }
            }
        }


        /// <summary>
        /// Reinterprets each sbyte as an unsigned byte: -5 becomes 251, so the row -5, 3 gives 251
        /// % 3 = 2, while the sbyte remainder is -2. Results are never negative.
        /// </summary>
        internal override void Operate(sbyte[][] values, byte[] res, int count)
        {
            if (this._allowNull)
            {
                byte nullRet = this._colRes.NullValue.ByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (byte)values[0][i];
                    // Both operands are reinterpreted here, so a negative divisor also becomes a
                    // large positive one: -1 acts as 255.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Converts each sbyte to a code unit. Negative values sign-extend into the top of the
        /// 16-bit range, so -1 becomes 65535, while 0..127 keep their value.
        /// </summary>
        internal override void Operate(sbyte[][] values, char[] res, int count)
        {
            if (this._allowNull)
            {
                char nullRet = this._colRes.NullValue.CharValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (char)values[0][i];
                    // Because negative inputs become large code units, a row -1, 10 gives 65535 %
                    // 10 = 5 rather than -1.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Every sbyte is exact in double. Results equal the 8-bit remainders, except that a zero
        /// divisor yields NaN.
        /// </summary>
        internal override void Operate(sbyte[][] values, double[] res, int count)
        {
            if (this._allowNull)
            {
                double nullRet = this._colRes.NullValue.DoubleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sentinel check uses the raw sbyte values, before any conversion.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Every sbyte is exact in float, so no rounding occurs. A zero divisor yields NaN instead
        /// of throwing.
        /// </summary>
        internal override void Operate(sbyte[][] values, float[] res, int count)
        {
            if (this._allowNull)
            {
                float nullRet = this._colRes.NullValue.SingleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (float)values[0][i];
                    // Each step's result is cast back to float, keeping the accumulator in single
                    // precision.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Decimal holds every sbyte exactly. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Operate(sbyte[][] values, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                decimal nullRet = this._colRes.NullValue.DecimalValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (decimal)values[0][i];
                    // The dividend and each divisor are converted to decimal, so the remainder
                    // follows decimal rules with the dividend's sign.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Byte inputs are 0..255, so every remainder here is non-negative and smaller than its
        /// divisor. For example, 250, 7 gives 5.
        /// </summary>
        internal override void Operate(byte[][] values, long[] res, int count)
        {
            if (this._allowNull)
            {
                long nullRet = this._colRes.NullValue.Int64Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The byte is compared against the column's ByteValue sentinel.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.ByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // The explicit widening to long matches the type of the accumulator.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % (long)values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % (long)values[j][i];
                }
            }
        }


        /// <summary>
        /// Bytes widen to int implicitly, and results lie in 0..254.
        /// </summary>
        internal override void Operate(byte[][] values, int[] res, int count)
        {
            if (this._allowNull)
            {
                int nullRet = this._colRes.NullValue.Int32Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.ByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // A zero byte divisor throws DivideByZeroException, as in every integer
                    // overload.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }


        /// <summary>
        /// Bytes widen to short for storage. The remainder is computed in int and always fits.
        /// </summary>
        internal override void Operate(byte[][] values, short[] res, int count)
        {
            if (this._allowNull)
            {
                short nullRet = this._colRes.NullValue.Int16Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.ByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // No operand needs narrowing, since 0..255 lies inside the short range.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % values[j][i]);
                }
            }
        }


        /// <summary>
        /// Reinterprets each byte as signed: 200 becomes -56, so the row 200, 9 gives -56 % 9 = -2,
        /// while the byte remainder is 2. Bytes 128..255 thus produce negative or zero results.
        /// </summary>
        internal override void Operate(byte[][] values, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                sbyte nullRet = this._colRes.NullValue.SByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.ByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The divisor below is reinterpreted the same way, so 255 acts as -1, and any
                    // dividend % -1 is 0.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Same-type remainder with no operand conversion. byte % byte is evaluated in int and cast
        /// back, which always fits.
        /// </summary>
        internal override void Operate(byte[][] values, byte[] res, int count)
        {
            if (this._allowNull)
            {
                byte nullRet = this._colRes.NullValue.ByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.ByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // For example, 200, 64, 10 gives 200 % 64 = 8, then 8 % 10 = 8.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % values[j][i]);
                }
            }
        }


        /// <summary>
        /// Maps bytes to code units 0..255 without change. Each divisor stays a byte in the
        /// int-promoted %, so the result is the numeric remainder stored as a char.
        /// </summary>
        internal override void Operate(byte[][] values, char[] res, int count)
        {
            if (this._allowNull)
            {
                char nullRet = this._colRes.NullValue.CharValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.ByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (char)values[0][i];
                    // char % byte is promoted to int and cast back, which is lossless for values
                    // below 256.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % values[j][i]);
                }
            }
        }


        /// <summary>
        /// Bytes widen exactly to double, implicitly for the first value. A zero divisor yields NaN
        /// rather than throwing.
        /// </summary>
        internal override void Operate(byte[][] values, double[] res, int count)
        {
            if (this._allowNull)
            {
                double nullRet = this._colRes.NullValue.DoubleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The null check is done on the byte values against ByteValue, before the
                        // widening.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.ByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Bytes are exact in float. Results match the byte remainder, or NaN for a zero divisor.
        /// </summary>
        internal override void Operate(byte[][] values, float[] res, int count)
        {
            if (this._allowNull)
            {
                float nullRet = this._colRes.NullValue.SingleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.ByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // The float accumulator is recast after each step so it stays single
                    // precision.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Exact conversion to decimal. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Operate(byte[][] values, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                decimal nullRet = this._colRes.NullValue.DecimalValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.ByteValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // From here on the fold runs in decimal, even though the inputs are small
                    // unsigned integers.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Uses each code unit's numeric value: 'z' (122) and 'A' (65) give 122 % 65 = 57. Results
        /// lie in 0..65534 and are never negative.
        /// </summary>
        internal override void Operate(char[][] values, long[] res, int count)
        {
            if (this._allowNull)
            {
                long nullRet = this._colRes.NullValue.Int64Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Null detection compares code units against each column's CharValue
                        // sentinel.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.CharValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // The divisor is widened explicitly to long, matching the accumulator type.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % (long)values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % (long)values[j][i];
                }
            }
        }


        /// <summary>
        /// Code units widen to int implicitly, so this is the unsigned 16-bit remainder.
        /// </summary>
        internal override void Operate(char[][] values, int[] res, int count)
        {
            if (this._allowNull)
            {
                int nullRet = this._colRes.NullValue.Int32Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.CharValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // A divisor equal to the code unit 0 throws DivideByZeroException.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }


        /// <summary>
        /// Reinterprets each code unit as signed 16-bit: 65535 becomes -1, and units above 32767
        /// become negative. This changes both the sign and the size of the remainder.
        /// </summary>
        internal override void Operate(char[][] values, short[] res, int count)
        {
            if (this._allowNull)
            {
                short nullRet = this._colRes.NullValue.Int16Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.CharValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // With the divisor also reinterpreted, a row 40000, 7 becomes -25536 % 7 = 0
                    // instead of 40000 % 7 = 2.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Keeps the low 8 bits of each code unit as a signed value: unit 201 becomes -55, so the
        /// row 201, 7 gives -55 % 7 = -6 rather than 5.
        /// </summary>
        internal override void Operate(char[][] values, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                sbyte nullRet = this._colRes.NullValue.SByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.CharValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // A divisor whose low byte is zero, such as code unit 256, becomes 0 here and
                    // throws DivideByZeroException.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Keeps the low 8 bits of each code unit: 321 becomes 65, so the row 321, 100 gives 65.
        /// </summary>
        internal override void Operate(char[][] values, byte[] res, int count)
        {
            if (this._allowNull)
            {
                byte nullRet = this._colRes.NullValue.ByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.CharValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Results lie in 0..255, regardless of how large the code units were.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Same-type remainder on code units. char % char is computed in int and cast back without
        /// loss.
        /// </summary>
        internal override void Operate(char[][] values, char[] res, int count)
        {
            if (this._allowNull)
            {
                char nullRet = this._colRes.NullValue.CharValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.CharValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // For example, 'z', 'A' gives the code unit 57, which is the character '9'.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % values[j][i]);
                }
            }
        }


        /// <summary>
        /// Each code unit widens exactly to double. A zero unit as divisor yields NaN rather than
        /// throwing.
        /// </summary>
        internal override void Operate(char[][] values, double[] res, int count)
        {
            if (this._allowNull)
            {
                double nullRet = this._colRes.NullValue.DoubleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.CharValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    // The char divisor converts to double implicitly in the %, so no explicit cast
                    // is needed.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % values[j][i]);
                }
            }
        }


        /// <summary>
        /// Every 16-bit code unit is exact in float, so results match the unsigned remainder, or
        /// NaN for a zero divisor.
        /// </summary>
        internal override void Operate(char[][] values, float[] res, int count)
        {
            if (this._allowNull)
            {
                float nullRet = this._colRes.NullValue.SingleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sentinel comparison happens on the raw char values.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.CharValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Exact conversion to decimal. A zero divisor throws DivideByZeroException.
        /// </summary>
        internal override void Operate(char[][] values, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                decimal nullRet = this._colRes.NullValue.DecimalValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.CharValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The fold runs entirely in decimal from this first value onward.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Casting double to long truncates toward zero before the remainder, so fractions are
        /// dropped from both sides. The row 7.9, 2.5 becomes 7 % 2 = 1, not 0.4. Any divisor
        /// strictly between -1 and 1 truncates to 0 and throws DivideByZeroException.
        /// </summary>
        internal override void Operate(double[][] values, long[] res, int count)
        {
            if (this._allowNull)
            {
                long nullRet = this._colRes.NullValue.Int64Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The null check compares the double values with == against each column's
                        // DoubleValue sentinel, before truncation.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DoubleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (long)values[0][i];
                    // The outer (long) cast leaves an already-long result unchanged; only the cast
                    // on the divisor truncates.
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (long)(res[i] % (long)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (long)(res[i] % (long)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates each double toward zero to int: -7.9 becomes -7, so the row -7.9, 2 gives -1.
        /// </summary>
        internal override void Operate(double[][] values, int[] res, int count)
        {
            if (this._allowNull)
            {
                int nullRet = this._colRes.NullValue.Int32Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DoubleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The fractional part of the dividend is dropped here, before any remainder is
                    // taken.
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (int)(res[i] % (int)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (int)(res[i] % (int)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates to short: 100.9, 7.2 becomes 100 % 7 = 2.
        /// </summary>
        internal override void Operate(double[][] values, short[] res, int count)
        {
            if (this._allowNull)
            {
                short nullRet = this._colRes.NullValue.Int16Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DoubleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Both the dividend and each divisor are truncated, so the fractional parts
                    // never reach the %.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates each double toward zero to sbyte: 50.5, 8.9 becomes 50 % 8 = 2.
        /// </summary>
        internal override void Operate(double[][] values, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                sbyte nullRet = this._colRes.NullValue.SByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DoubleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // A divisor such as 0.9 truncates to 0 in the loop below and throws
                    // DivideByZeroException.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates to byte: 3.99 becomes 3, so the row 200.7, 3.99 gives 200 % 3 = 2.
        /// </summary>
        internal override void Operate(double[][] values, byte[] res, int count)
        {
            if (this._allowNull)
            {
                byte nullRet = this._colRes.NullValue.ByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DoubleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Truncation happens before the remainder, so the result is always a whole
                    // number in the byte range.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Converts through ushort, truncating each double toward zero to a 16-bit unsigned value:
        /// 65.7 becomes 65, the code unit 'A'. Divisors go through ushort too, and char % ushort is
        /// evaluated in int.
        /// </summary>
        internal override void Operate(double[][] values, char[] res, int count)
        {
            if (this._allowNull)
            {
                char nullRet = this._colRes.NullValue.CharValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DoubleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The dividend passes through ushort before becoming a char, so the same
                    // truncation applies to it and to the divisors.
                    res[i] = (char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (ushort)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (ushort)values[j][i]);
                }
            }
        }


        /// <summary>
        /// True floating remainder with fractions kept: 5.5 % 1.5 is 1.0 and -5.5 % 1.5 is -1.0. A
        /// zero divisor gives NaN, and the result is stored like any other.
        /// </summary>
        internal override void Operate(double[][] values, double[] res, int count)
        {
            if (this._allowNull)
            {
                double nullRet = this._colRes.NullValue.DoubleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The null test uses == on doubles against each column's DoubleValue
                        // sentinel.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DoubleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Rounds each double to the nearest float before %, so precision beyond about seven
        /// significant digits is lost ahead of the remainder. A zero divisor gives NaN.
        /// </summary>
        internal override void Operate(double[][] values, float[] res, int count)
        {
            if (this._allowNull)
            {
                float nullRet = this._colRes.NullValue.SingleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DoubleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Each divisor in the loop below is rounded to float the same way.
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Converts each double to decimal before %. That conversion throws OverflowException for
        /// NaN, infinity or magnitudes beyond decimal's range, and a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Operate(double[][] values, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                decimal nullRet = this._colRes.NullValue.DecimalValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DoubleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Once converted, the remainder follows decimal arithmetic: 7.5, 2 gives 1.5.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates each float toward zero to long: 9.6, 4.2 becomes 9 % 4 = 1. A divisor strictly
        /// between -1 and 1 becomes 0 and throws DivideByZeroException.
        /// </summary>
        internal override void Operate(float[][] values, long[] res, int count)
        {
            if (this._allowNull)
            {
                long nullRet = this._colRes.NullValue.Int64Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Floats are compared with == against each column's SingleValue sentinel,
                        // before truncation.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SingleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (long)(res[i] % (long)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (long)(res[i] % (long)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates each float toward zero to int: -10.5, 3 becomes -10 % 3 = -1.
        /// </summary>
        internal override void Operate(float[][] values, int[] res, int count)
        {
            if (this._allowNull)
            {
                int nullRet = this._colRes.NullValue.Int32Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SingleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The fractional part of the dividend is dropped before any step of the fold.
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (int)(res[i] % (int)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (int)(res[i] % (int)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates each float toward zero to short: 1000.9, 300.1 becomes 1000 % 300 = 100.
        /// </summary>
        internal override void Operate(float[][] values, short[] res, int count)
        {
            if (this._allowNull)
            {
                short nullRet = this._colRes.NullValue.Int16Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SingleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The divisors below are truncated too, so a divisor such as 0.5 becomes 0 and
                    // throws DivideByZeroException.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates each float toward zero to sbyte: 100.9, 7.9 becomes 100 % 7 = 2.
        /// </summary>
        internal override void Operate(float[][] values, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                sbyte nullRet = this._colRes.NullValue.SByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SingleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The accumulator holds whole numbers only after this cast.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates each float toward zero to byte: 255.9, 16.5 becomes 255 % 16 = 15.
        /// </summary>
        internal override void Operate(float[][] values, byte[] res, int count)
        {
            if (this._allowNull)
            {
                byte nullRet = this._colRes.NullValue.ByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SingleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Results are always whole numbers in the byte range.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Converts through ushort, truncating each float toward zero to a 16-bit unsigned value:
        /// 97.3 becomes 97, the code unit 'a'. Divisors are treated the same way, and the remainder
        /// is computed in int.
        /// </summary>
        internal override void Operate(float[][] values, char[] res, int count)
        {
            if (this._allowNull)
            {
                char nullRet = this._colRes.NullValue.CharValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SingleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The dividend passes through ushort before becoming a char, matching the
                    // divisor conversion in the loop below.
                    res[i] = (char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (ushort)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (ushort)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Widens each float exactly to double, then takes a floating remainder with fractions
        /// kept: 5.5f, 2f gives 1.5. A zero divisor gives NaN.
        /// </summary>
        internal override void Operate(float[][] values, double[] res, int count)
        {
            if (this._allowNull)
            {
                double nullRet = this._colRes.NullValue.DoubleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SingleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The widening adds no precision: a float such as 0.1f carries its float
                    // rounding into the double.
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Floating remainder in single precision: 7.5, 2 gives 1.5, and the result's sign follows
        /// the dividend. A zero divisor gives NaN.
        /// </summary>
        internal override void Operate(float[][] values, float[] res, int count)
        {
            if (this._allowNull)
            {
                float nullRet = this._colRes.NullValue.SingleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The null test uses == on floats against each column's SingleValue
                        // sentinel.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SingleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Converts each float to decimal, which keeps at most seven significant digits and throws
        /// OverflowException for NaN, infinity or magnitudes beyond decimal's range. A zero divisor
        /// throws DivideByZeroException.
        /// </summary>
        internal override void Operate(float[][] values, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                decimal nullRet = this._colRes.NullValue.DecimalValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.SingleValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // After conversion, the remainder is exact decimal arithmetic on the rounded
                    // values.
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (decimal)(res[i] % (decimal)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Explicit decimal-to-long conversion truncates toward zero and throws OverflowException
        /// when the value is out of range, even in an unchecked context. The row 7.9, 2.5 becomes 7
        /// % 2 = 1.
        /// </summary>
        internal override void Operate(decimal[][] values, long[] res, int count)
        {
            if (this._allowNull)
            {
                long nullRet = this._colRes.NullValue.Int64Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Decimal sentinels are compared with ==, so 1.0 and 1.00 both match a
                        // sentinel of 1.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DecimalValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Truncation happens here and on each divisor, so a divisor strictly between
                    // -1 and 1 becomes 0 and throws DivideByZeroException.
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (long)(res[i] % (long)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (long)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (long)(res[i] % (long)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates each decimal toward zero to int. Values outside the int range throw
        /// OverflowException rather than wrap. The row -9.99, 4 gives -9 % 4 = -1.
        /// </summary>
        internal override void Operate(decimal[][] values, int[] res, int count)
        {
            if (this._allowNull)
            {
                int nullRet = this._colRes.NullValue.Int32Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DecimalValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The outer (int) cast on the step below leaves the result unchanged; the
                    // truncation comes from the cast on the divisor.
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (int)(res[i] % (int)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (int)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (int)(res[i] % (int)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Truncates each decimal toward zero to short. 40000m throws OverflowException instead of
        /// wrapping to a negative value as an int would.
        /// </summary>
        internal override void Operate(decimal[][] values, short[] res, int count)
        {
            if (this._allowNull)
            {
                short nullRet = this._colRes.NullValue.Int16Value;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DecimalValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The first value is truncated here, and the divisors are truncated the same
                    // way in the loop.
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (short)(res[i] % (short)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Decimal-to-sbyte conversion throws OverflowException outside -128..127, so 200m aborts
        /// the call rather than becoming -56. In range, 100.5, 7 gives 100 % 7 = 2.
        /// </summary>
        internal override void Operate(decimal[][] values, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                sbyte nullRet = this._colRes.NullValue.SByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DecimalValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The exception is raised on the first out-of-range operand, so rows already
                    // written stay in res.
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (sbyte)(res[i] % (sbyte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Decimal-to-byte conversion throws OverflowException outside 0..255; -1m does not wrap to
        /// 255. In range, 250.9, 7 gives 250 % 7 = 5.
        /// </summary>
        internal override void Operate(decimal[][] values, byte[] res, int count)
        {
            if (this._allowNull)
            {
                byte nullRet = this._colRes.NullValue.ByteValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DecimalValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The fractional part is dropped before the remainder, as in the other integer
                    // result types.
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (byte)(res[i] % (byte)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Converts each decimal to a code unit, truncating toward zero and throwing
        /// OverflowException outside 0..65535. For example, 65.9 becomes 'A'.
        /// </summary>
        internal override void Operate(decimal[][] values, char[] res, int count)
        {
            if (this._allowNull)
            {
                char nullRet = this._colRes.NullValue.CharValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DecimalValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The dividend becomes a code unit here, and each divisor becomes one in the
                    // loop below.
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (char)(res[i] % (char)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Converts each decimal to the nearest double and takes a floating remainder. Because the
        /// arithmetic is double, a zero divisor gives NaN here instead of the DivideByZeroException
        /// that decimal arithmetic would throw.
        /// </summary>
        internal override void Operate(decimal[][] values, double[] res, int count)
        {
            if (this._allowNull)
            {
                double nullRet = this._colRes.NullValue.DoubleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DecimalValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The conversion may round, since double cannot represent every decimal
                    // exactly.
                    res[i] = (double)(double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)(double)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (double)(double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (double)(res[i] % (double)(double)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Converts each decimal to the nearest float, so only about seven significant digits
        /// survive before the remainder. A zero divisor yields NaN.
        /// </summary>
        internal override void Operate(decimal[][] values, float[] res, int count)
        {
            if (this._allowNull)
            {
                float nullRet = this._colRes.NullValue.SingleValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DecimalValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // Each divisor in the loop below is rounded to float in the same way.
                    res[i] = (float)(float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)(float)values[j][i]);
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = (float)(float)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = (float)(res[i] % (float)(float)values[j][i]);
                }
            }
        }


        /// <summary>
        /// Exact decimal remainder with no conversion: 7.5, 2 gives 1.5, and -7.5, 2 gives -1.5. A
        /// zero divisor throws DivideByZeroException and ends the call.
        /// </summary>
        internal override void Operate(decimal[][] values, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                decimal nullRet = this._colRes.NullValue.DecimalValue;
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    bool hasNull = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The null test compares decimals with ==, which ignores trailing zeros in
                        // the scale.
                        if (this._columns[j].AllowNull && this._columns[j].NullValue.DecimalValue == values[j][i]) { res[i] = nullRet; hasNull = true; break; }
                    }
                    if (hasNull) continue;

                    // The accumulator starts as the first column's decimal value, and each later
                    // column replaces it with the remainder.
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
            else
            {
                for (int i = 0; i < count && !this._bStop; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                        res[i] = res[i] % values[j][i];
                }
            }
        }
    }
}
