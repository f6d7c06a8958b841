/*
 * Multiplies several input columns element by element into one result column, with one Op overload
 * for each pairing of input element type and result element type across nine numeric and character
 * types. Each Op walks rows 0 to count-1. It seeds the row's product with the first input array's
 * value, then multiplies in the remaining arrays in order, converting every factor to the result
 * type first. When _allowNull is set, each row is first checked against every input column's null
 * sentinel, and any match writes the result column's sentinel instead of a product. The values
 * arrays are read in step with _columns, so their order must match.
 */
using System;

namespace C1.DataEngine
{
    #region Multiply operation
    /// <summary>
    /// Operation subclass that supplies only the multiplication kernels. The input columns, result
    /// column, _allowNull and the name field all come from the base Operation. It declares no
    /// fields of its own, so the only state an Op call touches is the inherited state and the
    /// arrays passed in.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class Multiply : Operation
    {
        #region ** contructor

        /// <summary>
        /// Creates the Multiply operation.
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="resultColumn"></param>
        public Multiply(ColumnImpl[] columns, string resultColumn)
            : base(columns, resultColumn)
        {
            // Sets the operation name after the base constructor has received the input columns
            // and the result column name. Both constructors set the same name, so the two forms
            // differ only in what the base receives.
            _name = "Multiply";
        }

        /// <summary>
        /// Creates the Multiply operation for the expression.
        /// </summary>
        public Multiply()
        {
            // Passes nothing to the base, so _columns and _resultColumn, which the null-aware
            // paths of every Op read, have to be supplied some other way before a null-aware Op
            // runs.
            _name = "Multiply";
        }
        #endregion ** contructor

        #region ** implementation of Op

        /// <summary>
        /// Multiplies long inputs into a long result without converting factors. Arithmetic is
        /// 64-bit and wraps when overflow checking is off: 4294967296 * 4294967296 (2^32 squared)
        /// stores 0. values must hold at least one array, because values[0] seeds each product, and
        /// every input array and res must have at least count entries.
        /// </summary>
        internal override void Op(Int64[][] values, Int64[] res, int count)
        {
            // The null-aware path is chosen once per call, not per row. When _allowNull is false,
            // no sentinel is tested, and a sentinel stored in an input is multiplied like any
            // other number.
            if (_allowNull)
            {
                // The result column's sentinel is read once and reused for every null row.
                long nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // Records whether this row hit a null, so the product step below is skipped;
                    // it is reset for every row.
                    bool nulles = false;
                    // Scans every input array for this row. _columns[j] must describe values[j],
                    // since the sentinel for array j is taken from column j.
                    for (int j = 0; j < values.Length; j++)
                    {
                        // A column contributes a null only when it allows nulls and its own
                        // sentinel equals this row's value. A column that does not allow nulls is
                        // never treated as null, even if its value equals its sentinel.
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            // The sentinel is written in place of a product and nothing else marks
                            // the row, so in res a real product equal to the sentinel looks the
                            // same as a null.
                            res[i] = nv; nulles = true;
                            // One null input is enough to make the whole product null, so the
                            // remaining inputs are not examined.
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // Seeding with the first factor rather than 1 means a single input array
                        // simply copies its values: for values = {[7]} the row yields 7.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            // Factors are multiplied left to right in array order: for rows [2],
                            // [3], [5] the running product goes 2, 6, 30.
                            res[i] *= (Int64)values[j][i];
                        }
                    }
                }
            }
            else
            {
                // The same multiplication as the null-aware branch, without the sentinel scan.
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int64)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each long factor keeps only its low 32 bits, and the multiplication runs in 32-bit int.
        /// So 4294967297 (2^32 + 1) enters as 1, and 65536 * 65536 wraps to 0 when overflow
        /// checking is off. Null detection still compares the full long value with each column's
        /// longValue sentinel.
        /// </summary>
        internal override void Op(Int64[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                // A null row gets the result column's intValue, which is independent of the long
                // sentinels used to detect nulls in the inputs.
                Int32 nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // The explicit cast keeps the low 32 bits: with overflow checking off,
                        // 3000000000 enters as -1294967296.
                        res[i] = (Int32)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int32)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int32)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int32)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Produces 16-bit results. Each long factor is cut to its low 16 bits, and each *=
        /// multiplies in int and narrows back to short. For factors 300 and 300, the int product
        /// 90000 is stored as 24464 (90000 - 65536).
        /// </summary>
        internal override void Op(Int64[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                // A null row gets the result column's shortValue.
                Int16 nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            // On a short, res[i] *= x computes res[i] * x as int and converts the
                            // result back to short, which is why the left side needs no cast.
                            res[i] *= (Int16)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int16)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Produces signed bytes. Each factor keeps its low 8 bits, and each step multiplies in int
        /// and converts back to sbyte. With factors 16 and 10, the product 160 is stored as -96
        /// (160 - 256) when overflow checking is off.
        /// </summary>
        internal override void Op(Int64[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // The cast already reinterprets large values: an input of 200 enters as
                        // -56 before any multiplication.
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (SByte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (SByte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Produces unsigned bytes, so every stored product lies in 0..255. Factors 20 and 20 give
        /// 400, which is stored as 144 (400 - 256). A negative long such as -1 enters as 255.
        /// </summary>
        internal override void Op(Int64[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // Only the low 8 bits of the first factor seed the product; the higher
                        // bits of the long are dropped here.
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Byte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Treats char as an unsigned 16-bit number. Each factor keeps its low 16 bits, and char *
        /// char is computed as int and narrowed back to char. So 65601 enters as 65 (65601 -
        /// 65536), and 300 * 300 = 90000 is stored as 24464.
        /// </summary>
        internal override void Op(Int64[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            // The product of two chars is an int; the compound assignment converts
                            // it back to char, dropping bits above 16.
                            res[i] *= (Char)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Seeds the product with an implicit long-to-double conversion, which rounds values beyond
        /// 2^53: 9007199254740993 becomes 9007199254740992. Later factors are converted the same
        /// way and multiplied in double precision, so very large products become infinity instead
        /// of wrapping.
        /// </summary>
        internal override void Op(Int64[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // No cast is needed because long converts implicitly to double.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Double)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Double)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Works like the double kernel but in single precision, which holds integers exactly only
        /// up to 2^24: 16777217 is stored as 16777216. Products beyond the float range become
        /// infinity.
        /// </summary>
        internal override void Op(Int64[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Single)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Single)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converts each long to decimal exactly and multiplies in decimal, so products are exact
        /// while they stay within decimal's range. A product beyond that range makes decimal
        /// multiplication throw OverflowException, which ends the call with earlier rows already
        /// written to res.
        /// </summary>
        internal override void Op(Int64[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.longValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Widens each int factor to long before multiplying, so products that would overflow 32
        /// bits are kept: 65536 * 65536 stores 4294967296.
        /// </summary>
        internal override void Op(Int32[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sentinel accessor follows the input element type (intValue), while
                        // nv follows the result type (longValue).
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int64)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int64)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int64)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int64)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Same-type kernel with int factors and int arithmetic. With overflow checking off it
        /// wraps: 46341 * 46341 = 2147488281 is stored as -2147479015.
        /// </summary>
        internal override void Op(Int32[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // On int data the cast changes nothing.
                        res[i] = (Int32)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int32)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int32)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int32)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each int factor keeps its low 16 bits, so 70000 enters as 4464 (70000 - 65536). Each
        /// product is computed as int and narrowed back to short by the compound assignment.
        /// </summary>
        internal override void Op(Int32[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int16)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int16)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each factor keeps its low 8 bits as a signed byte, so 384 enters as -128. Each int-sized
        /// product is then narrowed back to sbyte.
        /// </summary>
        internal override void Op(Int32[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (SByte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (SByte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each factor keeps its low 8 bits, unsigned, so 256 enters as 0. Any row containing a
        /// multiple of 256 therefore stores 0.
        /// </summary>
        internal override void Op(Int32[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Byte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each factor keeps its low 16 bits as an unsigned code unit, so -1 enters as 65535. Then
        /// 65535 * 2 = 131070 is stored as 65534.
        /// </summary>
        internal override void Op(Int32[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Char)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converting int to double is exact, so only the product can round, once its magnitude
        /// passes 2^53. Three factors of 2000000000 give 8e27, which double holds only
        /// approximately.
        /// </summary>
        internal override void Op(Int32[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // The implicit int-to-double conversion seeds the product without a cast.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Double)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Double)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converting int to float rounds above 2^24, so 16777217 enters as 16777216 before any
        /// multiplication.
        /// </summary>
        internal override void Op(Int32[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Single)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Single)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converts and multiplies exactly in decimal. OverflowException is thrown only if a
        /// product leaves decimal's range, which takes several large factors.
        /// </summary>
        internal override void Op(Int32[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.intValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // Every int is representable in decimal, so this seed is exact.
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Short factors widen implicitly to long and multiply in 64 bits, which is why no cast
        /// appears. Four factors of 32767 give about 1.15e18, still inside the long range.
        /// </summary>
        internal override void Op(Int16[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The shortValue sentinel and the short element are both promoted to int
                        // for ==, so the test is an exact 16-bit match.
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies in int. Two shorts always fit (32767 * 32767 = 1073676289), but a third
        /// factor can push the product past int and wrap when overflow checking is off.
        /// </summary>
        internal override void Op(Int16[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies two shorts as int and narrows the result back to short. So 200 * 200 = 40000
        /// is stored as -25536 (40000 - 65536) when overflow checking is off.
        /// </summary>
        internal override void Op(Int16[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            // The compound assignment hides the int-to-short narrowing; writing
                            // res[i] = res[i] * values[j][i] would need an explicit cast.
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each short is cut to its low 8 bits first, so 300 enters as 44 (300 - 256). Each step
        /// then narrows its int product to sbyte.
        /// </summary>
        internal override void Op(Int16[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (SByte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (SByte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each short keeps its low 8 bits, unsigned: -1 enters as 255, and 16 * 16 = 256 is stored
        /// as 0.
        /// </summary>
        internal override void Op(Int16[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Byte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// A negative short is reinterpreted as a high code unit: -2 enters as 65534, and 65534 * 2
        /// = 131068 is stored as 65532.
        /// </summary>
        internal override void Op(Int16[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Char)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converting short to double is exact. Products of up to three shorts stay below 2^53 and
        /// are therefore exact. The conversions are implicit, so no casts appear.
        /// </summary>
        internal override void Op(Int16[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float holds integers exactly only up to 2^24, so larger products may round: 4097 * 4097
        /// = 16785409 cannot be stored exactly in float.
        /// </summary>
        internal override void Op(Int16[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Widens each short to decimal exactly and multiplies exactly in decimal.
        /// </summary>
        internal override void Op(Int16[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.shortValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // The cast is an exact widening; short converts to decimal without loss.
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Sbyte factors widen implicitly to long and keep their sign: -2 * -3 * -4 gives -24.
        /// </summary>
        internal override void Op(SByte[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The sbyte sentinel and the element are both promoted to int for ==, so
                        // -1 matches only -1.
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies sign-extended factors in int: -128 * -128 = 16384. A fifth factor of -128
        /// pushes the product past the int range.
        /// </summary>
        internal override void Op(SByte[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies in int and narrows to short. -128 * -128 = 16384 fits, but a third -128 gives
        /// -2097152, which is stored as 0 because its low 16 bits are zero.
        /// </summary>
        internal override void Op(SByte[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Same-type kernel that narrows after every step: 16 * 8 = 128 is stored as -128, and -128
        /// * -1 = 128 also stores -128.
        /// </summary>
        internal override void Op(SByte[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // Sbyte data needs no cast in the same-type kernel; the *= below does the
                        // int-to-sbyte narrowing.
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Negative inputs are reinterpreted as unsigned: -1 enters as 255 and -128 as 128. Then
        /// 255 * 255 = 65025 is stored as 1.
        /// </summary>
        internal override void Op(SByte[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Byte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each value is sign-extended and then reinterpreted as a code unit: -1 enters as 65535
        /// and -128 as 65408.
        /// </summary>
        internal override void Op(SByte[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Char)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Every sbyte converts exactly to double, and a running product of up to seven factors has
        /// a magnitude of at most 2^49, so it stays exact.
        /// </summary>
        internal override void Op(SByte[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float products are exact up to 2^24 in magnitude, which covers any three sbyte factors
        /// (128^3 = 2097152).
        /// </summary>
        internal override void Op(SByte[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converts to decimal and multiplies exactly, keeping the sign of each factor.
        /// </summary>
        internal override void Op(SByte[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.sbyteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Unsigned bytes widen to long: 255 * 255 * 255 = 16581375.
        /// </summary>
        internal override void Op(Byte[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The byteValue sentinel and the element are compared as ints after
                        // promotion, so only the identical byte matches.
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Three byte factors always fit in int, but a fourth can pass int.MaxValue and wrap: 255^4
        /// = 4228250625 is stored as -66716671 when overflow checking is off.
        /// </summary>
        internal override void Op(Byte[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes widen implicitly to short, and each step multiplies in int and narrows: 255 * 255
        /// = 65025 is stored as -511.
        /// </summary>
        internal override void Op(Byte[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes above 127 are reinterpreted as negative: 200 enters as -56 and 255 as -1.
        /// </summary>
        internal override void Op(Byte[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (SByte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (SByte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Byte * byte is an int, narrowed back to byte by the compound assignment: 16 * 17 = 272
        /// is stored as 16.
        /// </summary>
        internal override void Op(Byte[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes map to code units 0..255. 255 * 255 = 65025 fits in char unchanged, while a third
        /// factor of 2 gives 130050, which is stored as 64514.
        /// </summary>
        internal override void Op(Byte[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Char)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Bytes widen to double exactly. Products of up to six bytes (255^6 is about 2.7e14) stay
        /// below 2^53 and are exact.
        /// </summary>
        internal override void Op(Byte[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// The float product stays exact while it is within 2^24; 255 * 255 * 255 = 16581375 is
        /// still exact.
        /// </summary>
        internal override void Op(Byte[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converts to decimal and multiplies exactly.
        /// </summary>
        internal override void Op(Byte[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.byteValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each char is used as its unsigned 16-bit code, widened to long: 'A' (65) times 'B' (66)
        /// gives 4290.
        /// </summary>
        internal override void Op(Char[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // The charValue sentinel and the element are compared as code units, so
                        // only the identical character counts as null.
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// 65535 * 65535 = 4294836225 exceeds int, so even two high code units wrap, to -131071
        /// when overflow checking is off.
        /// </summary>
        internal override void Op(Char[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Code units above 32767 are reinterpreted as negative shorts, so 65535 enters as -1.
        /// </summary>
        internal override void Op(Char[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int16)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int16)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Only the low 8 bits of each code unit survive: 'A' (65) stays 65, and 0x0141 (321) also
        /// enters as 65.
        /// </summary>
        internal override void Op(Char[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (SByte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (SByte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each code unit keeps its low 8 bits, unsigned, so 300 enters as 44.
        /// </summary>
        internal override void Op(Char[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Byte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies code units in int and narrows back to char: 256 * 256 = 65536 is stored as 0.
        /// </summary>
        internal override void Op(Char[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each code unit converts exactly to double, so 'A' * 'B' stores 4290.0.
        /// </summary>
        internal override void Op(Char[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Code units convert exactly to float. Products above 2^24 may round, which two factors
        /// near 65535 already reach.
        /// </summary>
        internal override void Op(Char[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converts each code unit to decimal exactly and multiplies exactly.
        /// </summary>
        internal override void Op(Char[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.charValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each double is truncated toward zero before it is multiplied, so 2.9 * 3.9 stores 6 (2 *
        /// 3), not 11. With overflow checking off, NaN or an out-of-range double converts to an
        /// unspecified long.
        /// </summary>
        internal override void Op(Double[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Nulls are detected by exact double equality with the column's
                        // doubleValue, so a value that differs only in the last bit is not null.
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int64)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int64)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int64)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int64)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each factor is truncated toward zero: -2.5 enters as -2, so -2.5 * 4.0 stores -8 rather
        /// than -10.
        /// </summary>
        internal override void Op(Double[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int32)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int32)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int32)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int32)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Truncates each factor and then narrows each int-sized step to short: 1.9 * 1000.7 stores
        /// 1000 (1 * 1000).
        /// </summary>
        internal override void Op(Double[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int16)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int16)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Truncates each factor and stores in signed 8 bits: 12.8 * 10.2 stores 120 (12 * 10).
        /// </summary>
        internal override void Op(Double[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (SByte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (SByte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Truncates each factor and stores in unsigned 8 bits. 0.99 enters as 0, so a row with any
        /// factor below 1 in magnitude stores 0.
        /// </summary>
        internal override void Op(Double[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Byte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converts each double through ushort, so it becomes a 16-bit unsigned number before being
        /// reinterpreted as a char; 65.7 enters as 65. With overflow checking off, a double outside
        /// 0..65535 gives an unspecified value.
        /// </summary>
        internal override void Op(Double[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        // (Char)(ushort) applies the double-to-ushort conversion, which truncates
                        // toward zero, followed by the exact ushort-to-char reinterpretation.
                        res[i] = (Char)(ushort)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Char)(ushort)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Char)(ushort)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Plain double multiplication: a NaN factor makes the product NaN, and overflow gives
        /// infinity instead of wrapping.
        /// </summary>
        internal override void Op(Double[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Double)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Double)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Double)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Double)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each factor is rounded to float before multiplying, so the product is computed at float
        /// precision; a double beyond the float range enters as infinity.
        /// </summary>
        internal override void Op(Double[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Single)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Single)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Single)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Single)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converting a double to decimal throws OverflowException when the value is NaN, infinite
        /// or beyond decimal's range, and decimal multiplication throws on overflow. Either one
        /// stops the call with earlier rows already written.
        /// </summary>
        internal override void Op(Double[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.doubleValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each float is truncated toward zero before multiplying: 7.5f * -2.5f stores -14 (7 *
        /// -2).
        /// </summary>
        internal override void Op(Single[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Null detection uses exact float equality with the column's floatValue.
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int64)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int64)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int64)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int64)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each factor is truncated toward zero, so -0.5f enters as 0 and makes the row's product
        /// 0.
        /// </summary>
        internal override void Op(Single[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int32)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int32)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int32)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int32)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each factor is truncated and then kept to 16 bits, and each int-sized step is narrowed
        /// back to short.
        /// </summary>
        internal override void Op(Single[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int16)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int16)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each factor is truncated toward zero and then stored as a signed byte, so 3.9f * 4.9f
        /// stores 12.
        /// </summary>
        internal override void Op(Single[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (SByte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (SByte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each factor is truncated and then stored as an unsigned byte; factors between 0 and 1
        /// enter as 0.
        /// </summary>
        internal override void Op(Single[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Byte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converts each float through ushort, truncating toward zero, so 66.9f enters as 66 ('B')
        /// before code units are multiplied in int and narrowed.
        /// </summary>
        internal override void Op(Single[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Char)(ushort)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Char)(ushort)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Char)(ushort)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Char)(ushort)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Float widens to double exactly, so each factor is exact and the product has double
        /// precision; 0.1f enters as its float value, not as 0.1.
        /// </summary>
        internal override void Op(Single[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Same-type kernel that multiplies in float precision; overflow gives infinity and a NaN
        /// factor gives NaN.
        /// </summary>
        internal override void Op(Single[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Single)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Single)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Single)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Single)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converting a float to decimal throws OverflowException for NaN, infinity or values
        /// beyond decimal's range, leaving earlier rows written.
        /// </summary>
        internal override void Op(Single[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.floatValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// The explicit decimal-to-long conversion truncates toward zero and throws
        /// OverflowException when the decimal is outside the long range, whatever the
        /// overflow-checking setting. Only the long multiplication that follows can wrap.
        /// </summary>
        internal override void Op(decimal[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nv = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Decimal equality compares numeric value, so 1.0m and 1.00m both match a
                        // sentinel of 1.
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int64)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int64)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int64)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int64)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal is truncated toward zero, and a decimal outside the int range throws
        /// OverflowException instead of wrapping: 2.7m * 3.2m stores 6.
        /// </summary>
        internal override void Op(decimal[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nv = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int32)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int32)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int32)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int32)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converting decimal to short throws OverflowException outside -32768..32767. Products of
        /// in-range factors still narrow silently in the compound assignment.
        /// </summary>
        internal override void Op(decimal[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nv = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Int16)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Int16)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Int16)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Int16)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// (SByte)200m throws OverflowException, unlike integer inputs, which wrap; in-range
        /// factors such as 12.9m enter as 12.
        /// </summary>
        internal override void Op(decimal[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nv = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (SByte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (SByte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (SByte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (SByte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converting decimal to byte throws OverflowException outside 0..255, so -1m fails here
        /// instead of entering as 255.
        /// </summary>
        internal override void Op(decimal[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nv = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Byte)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Byte)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Byte)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Byte)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Converting decimal to char throws OverflowException outside 0..65535, and in-range
        /// values are truncated: 65.9m enters as 'A'.
        /// </summary>
        internal override void Op(decimal[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nv = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Char)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Char)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Char)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Char)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal is converted to the nearest double, so values with more significant digits
        /// than double holds lose precision before multiplying; the (decimal) cast leaves decimal
        /// data unchanged.
        /// </summary>
        internal override void Op(decimal[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nv = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Double)(decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Double)(decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Double)(decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Double)(decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Each decimal is converted to the nearest float, so only about seven significant digits
        /// reach the multiplication.
        /// </summary>
        internal override void Op(decimal[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nv = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (Single)(decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (Single)(decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (Single)(decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (Single)(decimal)values[j][i];
                    }
                }
            }
        }

        /// <summary>
        /// Same-type kernel with exact decimal multiplication up to 28 or 29 significant digits.
        /// Results needing more digits are rounded, and products beyond decimal's range throw
        /// OverflowException.
        /// </summary>
        internal override void Op(decimal[][] values, decimal[] res, int count)
        {
            if (_allowNull)
            {
                decimal nv = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    bool nulles = false;
                    for (int j = 0; j < values.Length; j++)
                    {
                        if (_columns[j].AllowNull && _columns[j].NullValue.decimalValue == values[j][i])
                        {
                            res[i] = nv; nulles = true;
                            break;
                        }
                    }
                    if (!nulles)
                    {
                        res[i] = (decimal)values[0][i];
                        for (int j = 1; j < values.Length; j++)
                        {
                            res[i] *= (decimal)values[j][i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)values[0][i];
                    for (int j = 1; j < values.Length; j++)
                    {
                        res[i] *= (decimal)values[j][i];
                    }
                }
            }
        }
        #endregion ** implementation of Op
    }
    #endregion Multiply operation
}
