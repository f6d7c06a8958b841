/*
 * Subtracts columns element by element. For each row index below count, every later input column's
 * value is taken away from the first column's value, left to right, and the difference is written
 * into a typed result array. There is one Op overload for each pairing of nine input element types
 * with nine result element types, and all of them use the same loop shape. When the inherited
 * _allowNull flag is set, a row whose value in any null-allowing input column equals that column's
 * null sentinel receives the result column's null sentinel instead of a difference. Every row loop
 * also checks the inherited _cancelled flag, so setting it stops the work and leaves the later
 * result slots unchanged. Each operand is converted to the result type on its own before
 * subtracting, so results follow that type's wrap, truncation or exception rules.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Subtraction over typed column arrays. It uses the column list, the result column, the
    /// _allowNull and _cancelled flags and the _name field from its base types, and it overrides
    /// the base Op methods with typed loops that differ only in element types and conversions.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal class Subtract : Operation
    {
        /// <summary>
        /// Passes the input columns and the result column's name to Operation, then sets _name to
        /// "Subtract". Column order matters: the first column is the minuend and every later column
        /// is subtracted from it in turn.
        /// </summary>
        public Subtract(ColumnImpl[] columns, string resultColumn) : base(columns, resultColumn)
        {
           this._name = "Subtract";
        }

        /// <summary>
        /// Leaves column setup to Operation's parameterless constructor and only sets _name. Every
        /// overload reads _columns and _resultColumn in its null-aware branch, so both must be set
        /// before Op runs with _allowNull true.
        /// </summary>
        public Subtract() : base()
        {
           this._name = "Subtract";
        }

        /// <summary>
        /// Long columns into a long result: res[i] = values[0][i] - values[1][i] - ... for each i
        /// below count. With values {{10,20},{3,5},{2,1}} and count 2, res becomes {5,14}. Column 0
        /// is read unconditionally, so values needs at least one column, and every inner array and
        /// res need at least count entries. Long overflow wraps in an unchecked context, so
        /// long.MinValue - 1 gives long.MaxValue.
        /// </summary>
        internal override void Op(long[][] values, long[] res, int count)
        {
            // _allowNull is tested once per call, not once per row. In the else branch, sentinel
            // values are subtracted like ordinary numbers.
            if(_allowNull)
            {
                // The result column's null sentinel is read once before the loop and copied into
                // every row that has a null operand.
                long v = this._resultColumn.NullValue.longValue;
                // The loop condition rechecks _cancelled before each row. Once the flag is set,
                // rows from i onward keep whatever res already held.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    // foundNull records whether the scan below hit a sentinel, so that the
                    // subtraction is skipped for that row.
                    bool foundNull = false;
                    // Scans every operand, including column 0. A column counts as null only when
                    // its own AllowNull is set and its value equals its own sentinel, and the
                    // first hit ends the scan. _columns is indexed by the same position as values,
                    // so it needs at least values.Length entries.
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.longValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        // Seeds the result with the minuend, so a single-column input simply
                        // copies column 0.
                        res[i] = values[0][i];
                        // Subtracts the remaining columns one at a time from left to right, so
                        // columns a, b, c give (a - b) - c.
                        for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                    }
                }
            }
            else {
                // Null-free path: the same left-to-right subtraction without any sentinel checks.
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Long columns into int results. Each long operand is cast to int before subtracting,
        /// which keeps only its low 32 bits, and the int subtraction wraps in an unchecked context.
        /// For example, 4294967301 (2^32 + 5) becomes 5, so 4294967301 - 2 yields 3. Null detection
        /// still compares the full long value with each column's long sentinel, so only an exact
        /// 64-bit match counts as null.
        /// </summary>
        internal override void Op(long[][] values, int[] res, int count)
        {
            if(_allowNull)
            {
                // The int form of the result column's sentinel, which every null row receives.
                int v = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.longValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        // The minuend is narrowed first, so its high bits are gone before any
                        // subtraction happens.
                        res[i] = (int)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Long columns into short results. Each operand is cut to its low 16 bits before use, and
        /// -= computes in int and then narrows back to short, so the difference wraps. For example,
        /// 70000 becomes 4464 before subtracting, so 70000 - 4464 gives 0. In-range values such as
        /// 100 - 200 give -100 as expected.
        /// </summary>
        internal override void Op(long[][] values, short[] res, int count)
        {
            if(_allowNull)
            {
                short v = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.longValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (short)values[0][i];
                        // Compound assignment on short converts the int difference back to short
                        // implicitly, and this is where wrapping occurs: -32768 - 1 gives 32767.
                        for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Long columns into sbyte results. Only the low 8 bits of each operand are kept, read as
        /// signed, and the difference wraps the same way: -100 - 100 would be -200 and wraps to 56.
        /// Rows where a null-allowing column holds its long sentinel get the result column's sbyte
        /// sentinel.
        /// </summary>
        internal override void Op(long[][] values, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                sbyte v = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.longValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Long columns into byte results built from the low 8 bits of each operand. Negative
        /// inputs land in 0..255, so -1 becomes 255, and a negative difference wraps upward: 5 - 7
        /// gives 254. Null rows get the byte form of the result sentinel.
        /// </summary>
        internal override void Op(long[][] values, byte[] res, int count)
        {
            if(_allowNull)
            {
                byte v = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.longValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (byte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Long columns into char results, treated as 16-bit unsigned code units. The minuend is
        /// cast straight to char. Each subtrahend is cast to ushort and subtracted in int
        /// arithmetic before being cast back to char, so 65 - 66 gives char 65535 rather than a
        /// negative value.
        /// </summary>
        internal override void Op(long[][] values, char[] res, int count)
        {
            if(_allowNull)
            {
                // The char form of the result column's sentinel, used for null rows.
                char v = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.longValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (char)values[0][i];
                        // C# allows -= on char only when the right operand converts implicitly to
                        // char, and ushort does not, so the narrowing back to char is written out.
                        // The explicit cast wraps the int difference into 0..65535.
                        for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                }
            }
        }

        /// <summary>
        /// Long columns into double results. Column 0 converts implicitly and each later column is
        /// cast to double, so a long beyond 2^53 may round before subtracting: 9007199254740993
        /// becomes 9007199254740992. The subtraction itself cannot overflow for long-range inputs.
        /// Null rows get the double sentinel.
        /// </summary>
        internal override void Op(long[][] values, double[] res, int count)
        {
            if(_allowNull)
            {
                double v = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.longValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Long columns into float results. Each long becomes a float with 24 bits of precision
        /// before subtracting, so 16777217 - 0 gives 16777216. Rounding happens per operand, so two
        /// large longs that differ by 1 can subtract to 0.
        /// </summary>
        internal override void Op(long[][] values, float[] res, int count)
        {
            if(_allowNull)
            {
                float v = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.longValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Long columns into decimal results. Every long converts to decimal exactly, and a decimal
        /// holds far more than the difference of any number of long values a row can have, so the
        /// differences are exact. Null rows get the decimal sentinel.
        /// </summary>
        internal override void Op(long[][] values, decimal[] res, int count)
        {
            if(_allowNull)
            {
                decimal v = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.longValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Int columns into long results. Each int widens exactly, so even int.MinValue -
        /// int.MaxValue yields -4294967295 without wrapping. From here on, null detection compares
        /// each value with its column's int sentinel.
        /// </summary>
        internal override void Op(int[][] values, long[] res, int count)
        {
            if(_allowNull)
            {
                long v = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    // The sentinel is compared as an int because the inputs are int arrays.
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.intValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Int columns into int results: a same-width subtraction that wraps in an unchecked
        /// context, so int.MinValue - 1 gives int.MaxValue. With columns {7},{2},{9} the single row
        /// gives 7 - 2 - 9 = -4. The (int) casts on the subtrahends change nothing here.
        /// </summary>
        internal override void Op(int[][] values, int[] res, int count)
        {
            if(_allowNull)
            {
                int v = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.intValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Int columns into short results. Each int operand keeps its low 16 bits, so 40000 becomes
        /// -25536 before subtracting, and the short difference wraps when -= narrows the int result
        /// back.
        /// </summary>
        internal override void Op(int[][] values, short[] res, int count)
        {
            if(_allowNull)
            {
                short v = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.intValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (short)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Int columns into sbyte results. Operands are cut to signed 8 bits, so 200 becomes -56
        /// and 10 - 200 is computed as 10 - (-56) = 66. Null rows get the sbyte sentinel.
        /// </summary>
        internal override void Op(int[][] values, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                sbyte v = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.intValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Int columns into byte results. Operands are cut to unsigned 8 bits, so 256 becomes 0 and
        /// -1 becomes 255. As a result, 3 - 256 yields 3 and 0 - 1 yields 255.
        /// </summary>
        internal override void Op(int[][] values, byte[] res, int count)
        {
            if(_allowNull)
            {
                byte v = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.intValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (byte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Int columns into char results. The minuend is cast to char and the subtrahends to
        /// ushort, which keeps each operand's low 16 bits, and the int difference is wrapped back
        /// into char. So 0 - 1 gives 65535, and 65536 behaves like 0.
        /// </summary>
        internal override void Op(int[][] values, char[] res, int count)
        {
            if(_allowNull)
            {
                char v = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.intValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (char)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                }
            }
        }

        /// <summary>
        /// Int columns into double results. Every int converts to double without loss, and with a
        /// handful of columns the running difference stays well within double's exact integer
        /// range, so 3 - 10 gives exactly -7.0.
        /// </summary>
        internal override void Op(int[][] values, double[] res, int count)
        {
            if(_allowNull)
            {
                double v = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.intValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Int columns into float results. Ints beyond 2^24 in magnitude can round during
        /// conversion: 16777217 becomes 16777216, so 16777217 - 1 gives 16777215.
        /// </summary>
        internal override void Op(int[][] values, float[] res, int count)
        {
            if(_allowNull)
            {
                float v = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.intValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Int columns into decimal results. The conversion and subtraction are exact, so 5 - 8
        /// gives -3m. Null rows take the decimal sentinel.
        /// </summary>
        internal override void Op(int[][] values, decimal[] res, int count)
        {
            if(_allowNull)
            {
                decimal v = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.intValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Short columns into long results. Each short widens exactly, and null detection compares
        /// each value with its column's short sentinel. For example, 100 - 30000 gives -29900.
        /// </summary>
        internal override void Op(short[][] values, long[] res, int count)
        {
            if(_allowNull)
            {
                long v = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    // The comparison uses the short sentinel because the inputs are short arrays.
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.shortValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Short columns into int results. Widening before subtracting avoids 16-bit wrap, so
        /// -32768 - 32767 gives -65535.
        /// </summary>
        internal override void Op(short[][] values, int[] res, int count)
        {
            if(_allowNull)
            {
                int v = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.shortValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Short columns into short results. Column 0 is copied directly, each subtrahend's cast is
        /// a no-op, and -= narrows the int difference back to short, so 30000 - (-10000) would be
        /// 40000 and wraps to -25536.
        /// </summary>
        internal override void Op(short[][] values, short[] res, int count)
        {
            if(_allowNull)
            {
                short v = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.shortValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Short columns into sbyte results. Only the low 8 bits of each short are kept, so 300
        /// becomes 44 and 300 - 1 gives 43. Null rows take the sbyte sentinel.
        /// </summary>
        internal override void Op(short[][] values, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                sbyte v = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.shortValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Short columns into byte results. The low 8 bits are read as unsigned, so -2 becomes 254,
        /// and a negative difference wraps: 254 - 255 gives 255.
        /// </summary>
        internal override void Op(short[][] values, byte[] res, int count)
        {
            if(_allowNull)
            {
                byte v = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.shortValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (byte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Short columns into char results. Negative shorts become high code units when cast: -1 is
        /// 65535. The subtrahend goes through ushort, so -1 - 1 is 65535 - 1 = 65534.
        /// </summary>
        internal override void Op(short[][] values, char[] res, int count)
        {
            if(_allowNull)
            {
                char v = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.shortValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (char)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                }
            }
        }

        /// <summary>
        /// Short columns into double results. The conversion is exact, so 1 - 2 - 3 gives -4.0.
        /// Null rows take the double sentinel.
        /// </summary>
        internal override void Op(short[][] values, double[] res, int count)
        {
            if(_allowNull)
            {
                double v = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.shortValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Short columns into float results. Every short fits a float exactly, and with a few
        /// columns the difference stays exact: 100 - 250 gives -150f.
        /// </summary>
        internal override void Op(short[][] values, float[] res, int count)
        {
            if(_allowNull)
            {
                float v = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.shortValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Short columns into decimal results. The subtraction is exact, and null rows take the
        /// decimal sentinel.
        /// </summary>
        internal override void Op(short[][] values, decimal[] res, int count)
        {
            if(_allowNull)
            {
                decimal v = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.shortValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Sbyte columns into long results. Each value widens exactly, and null detection compares
        /// each value with its column's sbyte sentinel. For example, -128 - 127 gives -255.
        /// </summary>
        internal override void Op(sbyte[][] values, long[] res, int count)
        {
            if(_allowNull)
            {
                long v = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    // The comparison uses the sbyte sentinel because the inputs are sbyte arrays.
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.sbyteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Sbyte columns into int results by widening, so -5 - 10 - 20 gives -35 with no risk of
        /// wrap for any realistic number of columns.
        /// </summary>
        internal override void Op(sbyte[][] values, int[] res, int count)
        {
            if(_allowNull)
            {
                int v = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.sbyteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Sbyte columns into short results. Two sbytes differ by at most 255 in either direction,
        /// which fits a short. The -= still narrows from int, so very many columns could wrap.
        /// </summary>
        internal override void Op(sbyte[][] values, short[] res, int count)
        {
            if(_allowNull)
            {
                short v = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.sbyteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Sbyte columns into sbyte results. This is a same-width subtraction whose int result is
        /// narrowed back, so -128 - 1 wraps to 127.
        /// </summary>
        internal override void Op(sbyte[][] values, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                sbyte v = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.sbyteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Sbyte columns into byte results. Each value is reinterpreted as unsigned, so -1 becomes
        /// 255, and -1 - 1 gives 254.
        /// </summary>
        internal override void Op(sbyte[][] values, byte[] res, int count)
        {
            if(_allowNull)
            {
                byte v = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.sbyteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (byte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Sbyte columns into char results. Negative values turn into high code units:
        /// (char)(sbyte)-1 is 65535, and (ushort)(sbyte)-2 is 65534. Because both steps wrap modulo
        /// 65536, 5 - (-2) still gives 7.
        /// </summary>
        internal override void Op(sbyte[][] values, char[] res, int count)
        {
            if(_allowNull)
            {
                char v = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.sbyteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (char)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                }
            }
        }

        /// <summary>
        /// Sbyte columns into double results. The conversion is exact, so -100 - 27 gives -127.0.
        /// </summary>
        internal override void Op(sbyte[][] values, double[] res, int count)
        {
            if(_allowNull)
            {
                double v = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.sbyteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Sbyte columns into float results. The conversion and small differences are exact, so 3 -
        /// (-4) gives 7f.
        /// </summary>
        internal override void Op(sbyte[][] values, float[] res, int count)
        {
            if(_allowNull)
            {
                float v = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.sbyteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Sbyte columns into decimal results. The subtraction is exact, and null rows take the
        /// decimal sentinel.
        /// </summary>
        internal override void Op(sbyte[][] values, decimal[] res, int count)
        {
            if(_allowNull)
            {
                decimal v = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.sbyteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Byte columns into long results. Values 0..255 widen exactly, and null detection compares
        /// each value with its column's byte sentinel. Here 3 - 10 gives -7, unlike the byte-result
        /// overload, where it would wrap.
        /// </summary>
        internal override void Op(byte[][] values, long[] res, int count)
        {
            if(_allowNull)
            {
                long v = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    // The comparison uses the byte sentinel because the inputs are byte arrays.
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.byteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Byte columns into int results by widening, so 0 - 255 gives -255.
        /// </summary>
        internal override void Op(byte[][] values, int[] res, int count)
        {
            if(_allowNull)
            {
                int v = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.byteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Byte columns into short results. The widening keeps differences of two bytes exact: 10 -
        /// 200 gives -190.
        /// </summary>
        internal override void Op(byte[][] values, short[] res, int count)
        {
            if(_allowNull)
            {
                short v = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.byteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Byte columns into sbyte results. Bytes above 127 become negative, so 200 is -56, and 200
        /// - 1 gives -57.
        /// </summary>
        internal override void Op(byte[][] values, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                sbyte v = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.byteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Byte columns into byte results. This is a same-width subtraction with wrap, so 0 - 1
        /// gives 255 and 5 - 7 gives 254.
        /// </summary>
        internal override void Op(byte[][] values, byte[] res, int count)
        {
            if(_allowNull)
            {
                byte v = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.byteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Byte columns into char results. Both operands are cast to char, char - char is computed
        /// in int, and -= narrows back to char, so 1 - 2 gives 65535.
        /// </summary>
        internal override void Op(byte[][] values, char[] res, int count)
        {
            if(_allowNull)
            {
                char v = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.byteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (char)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (char)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (char)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Byte columns into double results. The conversion is exact, so 10 - 20 gives -10.0.
        /// </summary>
        internal override void Op(byte[][] values, double[] res, int count)
        {
            if(_allowNull)
            {
                double v = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.byteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Byte columns into float results. The conversion is exact, so 255 - 1 gives 254f.
        /// </summary>
        internal override void Op(byte[][] values, float[] res, int count)
        {
            if(_allowNull)
            {
                float v = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.byteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Byte columns into decimal results. The subtraction is exact, and null rows get the
        /// decimal sentinel.
        /// </summary>
        internal override void Op(byte[][] values, decimal[] res, int count)
        {
            if(_allowNull)
            {
                decimal v = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.byteValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Char columns into long results. Code units 0..65535 widen exactly, and null detection
        /// compares each value with its column's char sentinel. For example, 'a' (97) - 'A' (65)
        /// gives 32.
        /// </summary>
        internal override void Op(char[][] values, long[] res, int count)
        {
            if(_allowNull)
            {
                long v = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    // The comparison uses the char sentinel because the inputs are char arrays.
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.charValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Char columns into int results by widening, so 'A' - 'a' gives -32 and 0 - 65535 gives
        /// -65535.
        /// </summary>
        internal override void Op(char[][] values, int[] res, int count)
        {
            if(_allowNull)
            {
                int v = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.charValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Char columns into short results. Code units above 32767 become negative shorts: 65535 is
        /// -1, so 65535 - 1 gives -2.
        /// </summary>
        internal override void Op(char[][] values, short[] res, int count)
        {
            if(_allowNull)
            {
                short v = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.charValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (short)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Char columns into sbyte results. The low 8 bits are read as signed, so 'A' (65) stays 65
        /// and 200 becomes -56. As a result, 'A' - 200 gives 65 - (-56) = 121.
        /// </summary>
        internal override void Op(char[][] values, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                sbyte v = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.charValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Char columns into byte results. Only the low 8 bits are kept, so 256 becomes 0, and 'A'
        /// - 'B' gives 255.
        /// </summary>
        internal override void Op(char[][] values, byte[] res, int count)
        {
            if(_allowNull)
            {
                byte v = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.charValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (byte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Char columns into char results. char - char is computed in int and narrowed back by -=,
        /// so 'A' - 'B' gives 65535.
        /// </summary>
        internal override void Op(char[][] values, char[] res, int count)
        {
            if(_allowNull)
            {
                char v = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.charValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (char)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (char)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (char)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Char columns into double results. The conversion is exact, so 'A' - 'B' gives -1.0.
        /// </summary>
        internal override void Op(char[][] values, double[] res, int count)
        {
            if(_allowNull)
            {
                double v = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.charValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Char columns into float results. The conversion is exact, so 'z' (122) - 'a' (97) gives
        /// 25f.
        /// </summary>
        internal override void Op(char[][] values, float[] res, int count)
        {
            if(_allowNull)
            {
                float v = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.charValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Char columns into decimal results. The subtraction is exact, and null rows take the
        /// decimal sentinel.
        /// </summary>
        internal override void Op(char[][] values, decimal[] res, int count)
        {
            if(_allowNull)
            {
                decimal v = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.charValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Double columns into long results. Each operand is truncated toward zero before
        /// subtracting, so 5.6 - 2.7 gives 5 - 2 = 3, not the 2 that truncating the true difference
        /// 2.9 would give. Null detection compares each value with its column's double sentinel
        /// using ==. Doubles outside the long range give an unspecified value in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[][] values, long[] res, int count)
        {
            if(_allowNull)
            {
                long v = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    // The comparison is an exact double equality, so only a value identical to the
                    // sentinel counts as null.
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.doubleValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (long)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Double columns into int results. Each operand is truncated toward zero on its own: -3.9
        /// becomes -3, so -3.9 - 1.5 gives -3 - 1 = -4.
        /// </summary>
        internal override void Op(double[][] values, int[] res, int count)
        {
            if(_allowNull)
            {
                int v = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.doubleValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (int)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Double columns into short results. Each double is truncated and narrowed to short, so
        /// 10.99 - 0.99 gives 10 - 0 = 10. The short difference wraps as in the integer overloads.
        /// </summary>
        internal override void Op(double[][] values, short[] res, int count)
        {
            if(_allowNull)
            {
                short v = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.doubleValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (short)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Double columns into sbyte results. Operands are truncated before subtracting, so 100.9 -
        /// 50.9 gives 100 - 50 = 50. Differences outside -128..127 wrap when -= narrows.
        /// </summary>
        internal override void Op(double[][] values, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                sbyte v = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.doubleValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Double columns into byte results. Each operand is truncated, so 200.7 - 0.5 gives 200 -
        /// 0 = 200, and a negative difference such as 1.0 - 2.0 wraps to 255.
        /// </summary>
        internal override void Op(double[][] values, byte[] res, int count)
        {
            if(_allowNull)
            {
                byte v = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.doubleValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (byte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Double columns into char results. Every operand goes through ushort, truncated toward
        /// zero, so 66.9 - 1.2 gives 66 - 1 = 65, which is 'A'. The int difference then wraps into
        /// char.
        /// </summary>
        internal override void Op(double[][] values, char[] res, int count)
        {
            if(_allowNull)
            {
                char v = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.doubleValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        // The minuend takes the same ushort step as the subtrahends below, so both
                        // sides are truncated in the same way.
                        res[i] = (char)(ushort)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(ushort)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                }
            }
        }

        /// <summary>
        /// Double columns into double results. This is plain IEEE 754 subtraction, so rounding
        /// shows: 0.3 - 0.1 gives 0.19999999999999998. The (double) casts change nothing.
        /// </summary>
        internal override void Op(double[][] values, double[] res, int count)
        {
            if(_allowNull)
            {
                double v = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.doubleValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (double)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Double columns into float results. Each double is rounded to float before the float
        /// subtraction, and doubles beyond float's range become infinity, so the difference can be
        /// infinite or NaN.
        /// </summary>
        internal override void Op(double[][] values, float[] res, int count)
        {
            if(_allowNull)
            {
                float v = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.doubleValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (float)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Double columns into decimal results. Converting a double to decimal throws
        /// OverflowException for NaN, infinity or magnitudes beyond decimal's range. That ends the
        /// call partway, with earlier rows already written. For in-range input, 2.5 - 0.25 gives
        /// 2.25m.
        /// </summary>
        internal override void Op(double[][] values, decimal[] res, int count)
        {
            if(_allowNull)
            {
                decimal v = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.doubleValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Float columns into long results. Each operand is truncated toward zero first, so 5.6f -
        /// 2.7f gives 5 - 2 = 3. Null detection compares each value with its column's float
        /// sentinel.
        /// </summary>
        internal override void Op(float[][] values, long[] res, int count)
        {
            if(_allowNull)
            {
                long v = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    // The comparison uses the float sentinel because the inputs are float arrays.
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.floatValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (long)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Float columns into int results. Operands are truncated on their own, so -2.5f - 0.5f
        /// gives -2 - 0 = -2.
        /// </summary>
        internal override void Op(float[][] values, int[] res, int count)
        {
            if(_allowNull)
            {
                int v = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.floatValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (int)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Float columns into short results. Each value is truncated and narrowed, and differences
        /// beyond the short range wrap when -= converts back.
        /// </summary>
        internal override void Op(float[][] values, short[] res, int count)
        {
            if(_allowNull)
            {
                short v = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.floatValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (short)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Float columns into sbyte results. Each operand is truncated, so 9.9f - 3.3f gives 9 - 3
        /// = 6, and differences outside -128..127 wrap.
        /// </summary>
        internal override void Op(float[][] values, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                sbyte v = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.floatValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Float columns into byte results. Operands are truncated, so 3.7f - 1.2f gives 3 - 1 = 2,
        /// and 1f - 2f wraps to 255.
        /// </summary>
        internal override void Op(float[][] values, byte[] res, int count)
        {
            if(_allowNull)
            {
                byte v = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.floatValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (byte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Float columns into char results through ushort, with each operand truncated toward zero,
        /// so 97.5f - 32.2f gives 97 - 32 = 65, which is 'A'.
        /// </summary>
        internal override void Op(float[][] values, char[] res, int count)
        {
            if(_allowNull)
            {
                char v = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.floatValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        // The minuend uses the same ushort path as the subtrahends, so both sides
                        // truncate alike.
                        res[i] = (char)(ushort)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)(ushort)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] = (char)(res[i] - (ushort)values[col][i]); }
                }
            }
        }

        /// <summary>
        /// Float columns into double results. Widening float to double is exact, but each float's
        /// own rounding is kept, so 0.1f - 0f gives about 0.10000000149.
        /// </summary>
        internal override void Op(float[][] values, double[] res, int count)
        {
            if(_allowNull)
            {
                double v = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.floatValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (double)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Float columns into float results. This is plain single-precision subtraction, so 1e8f -
        /// 1f stays 1e8f because float cannot represent 99999999.
        /// </summary>
        internal override void Op(float[][] values, float[] res, int count)
        {
            if(_allowNull)
            {
                float v = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.floatValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (float)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (float)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Float columns into decimal results. NaN, infinity or magnitudes beyond decimal's range
        /// throw OverflowException during conversion and stop the call, with earlier rows already
        /// written.
        /// </summary>
        internal override void Op(float[][] values, decimal[] res, int count)
        {
            if(_allowNull)
            {
                decimal v = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.floatValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Decimal columns into long results. Converting a decimal to an integral type truncates
        /// toward zero and always throws OverflowException when out of range, whether or not
        /// arithmetic is checked. For example, 7.9m - 2.1m gives 7 - 2 = 5. Null detection compares
        /// values with each column's decimal sentinel.
        /// </summary>
        internal override void Op(decimal[][] values, long[] res, int count)
        {
            if(_allowNull)
            {
                long v = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    // Decimal equality compares numeric value, so 1.0m matches a sentinel of 1m.
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.decimalValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (long)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (long)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (long)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Decimal columns into int results. Each operand is truncated (for example, -4.5m becomes
        /// -4), while values beyond the int range throw instead of wrapping.
        /// </summary>
        internal override void Op(decimal[][] values, int[] res, int count)
        {
            if(_allowNull)
            {
                int v = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.decimalValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (int)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (int)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (int)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Decimal columns into short results. Each operand is truncated, and (short)40000m throws
        /// OverflowException, but a difference of in-range operands that leaves the short range
        /// still wraps through -=.
        /// </summary>
        internal override void Op(decimal[][] values, short[] res, int count)
        {
            if(_allowNull)
            {
                short v = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.decimalValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (short)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (short)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (short)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Decimal columns into sbyte results. (sbyte)200m throws OverflowException, while in-range
        /// operands such as 100m and -100m give a difference that wraps from 200 to -56.
        /// </summary>
        internal override void Op(decimal[][] values, sbyte[] res, int count)
        {
            if(_allowNull)
            {
                sbyte v = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.decimalValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (sbyte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (sbyte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (sbyte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Decimal columns into byte results. Negative operands throw on conversion, for example
        /// (byte)-1m, but 1m - 2m converts both and then wraps to 255.
        /// </summary>
        internal override void Op(decimal[][] values, byte[] res, int count)
        {
            if(_allowNull)
            {
                byte v = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.decimalValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (byte)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (byte)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (byte)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Decimal columns into char results. Each operand is truncated, so (char)65.7m gives 'A'.
        /// Out-of-range operands throw, and char - char wraps back through -=, so 'A' - 'B' gives
        /// 65535.
        /// </summary>
        internal override void Op(decimal[][] values, char[] res, int count)
        {
            if(_allowNull)
            {
                char v = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.decimalValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (char)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (char)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (char)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (char)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Decimal columns into double results. Each decimal is rounded to the nearest double
        /// before subtracting, so 0.3m - 0.1m gives 0.19999999999999998 rather than 0.2. The
        /// double-then-double cast is a single conversion.
        /// </summary>
        internal override void Op(decimal[][] values, double[] res, int count)
        {
            if(_allowNull)
            {
                double v = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.decimalValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (double)(double)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (double)(double)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (double)(double)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (double)(double)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Decimal columns into float results. Each operand is rounded to float first, so the
        /// result has about seven significant digits: 1.0000001m - 1m gives about 1.19e-7f.
        /// </summary>
        internal override void Op(decimal[][] values, float[] res, int count)
        {
            if(_allowNull)
            {
                float v = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.decimalValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (float)(float)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (float)(float)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (float)(float)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (float)(float)values[col][i]; }
                }
            }
        }

        /// <summary>
        /// Decimal columns into decimal results. The subtraction is exact, so 0.3m - 0.1m gives
        /// 0.2m. Decimal subtraction throws OverflowException if a difference exceeds about
        /// ±7.9e28, which ends the call with earlier rows already written.
        /// </summary>
        internal override void Op(decimal[][] values, decimal[] res, int count)
        {
            if(_allowNull)
            {
                decimal v = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    bool foundNull = false;
                    for (int col = 0; col < values.Length; col++) if (this._columns[col].AllowNull && this._columns[col].NullValue.decimalValue == values[col][i]){
                        res[i] = v;
                        foundNull = true;
                        break;
                    }
                    if (!foundNull)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                    }
                }
            }
            else {
                for (int i = 0; i < count && !_cancelled; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int col = 1; col < values.Length; col++) { res[i] -= (decimal)values[col][i]; }
                }
            }
        }
    }
}
