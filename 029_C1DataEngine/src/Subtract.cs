/*
 * Computes, row by row, the first source column minus every later source column, and writes each
 * difference into a result array of one of nine element types: Int64, Int32, Int16, SByte, Byte,
 * Char, Double, Single or Decimal. There is one Op overload for each pairing of source element
 * type and result element type, and the caller picks the overload through the array types it
 * passes. Every overload has the same shape. When the inherited _allowNull flag is set, a row
 * whose value in any source column equals that column's NullValue gets the result column's
 * NullValue instead of a difference. Otherwise each source value is converted to the result type
 * and the subtractions run in the result type. The overloads read _columns, _resultColumn and
 * _allowNull from the base Operation, and they expect _columns to line up index for index with the
 * values arrays.
 */
using System;

using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// The Subtract operation takes two or more source columns and generates one result column.
    /// Corresponding entries in the source columns are subtracted from the first source column from left to right.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class Subtract : Operation
    {
        /// <summary>
        /// Creates a Subtract operation that takes two or more source columns and  generates one result column.
        /// </summary>
        /// <remarks>
        /// Corresponding entries in the source columns are subtracted from the first source column from left to right.
        /// </remarks>
        /// <param name="columns">At least two source columns.</param>
        /// <param name="resultColumn">Result column containing the difference.</param>
        public Subtract(ColumnImpl[] columns, string resultColumn)
            : base(columns, resultColumn)
        {
            // Sets the inherited _name field once the Operation base constructor has taken the
            // source columns and the result column name.
            _name = "Subtract";
        }


        /// <summary>
        /// Creates a Subtract operation that takes two or more source columns and  generates one result column.
        /// </summary>
        public Subtract()
        {
            // This form sets only _name. Nothing in this class fills _columns or _resultColumn,
            // which every Op overload reads, so they must be set up some other way before Op runs.
            _name = "Subtract";
        }

        /// <summary>
        /// Subtracts Int64 columns into an Int64 result for the first count rows. values[i] holds
        /// the rows of source column i, and res receives the differences. count must be zero or
        /// more and no larger than res or any values[i]: the loops stop only when j equals count,
        /// so a larger count runs past the arrays. values must hold at least one array, because
        /// values[0] is read for every row; with exactly one array, res becomes a copy of it. For
        /// example, 10, 3 and 2 in one row give 10 - 3 - 2 = 5.
        /// </summary>
        internal override void Op(Int64[][] values, Int64[] res, int count)
        {
            // _allowNull comes from the base Operation. When it is false, the sentinel test is
            // skipped, and any sentinel values present are subtracted as ordinary numbers.
            if (_allowNull)
            {
                // The result column's null sentinel is read once, in the result type, before the
                // row loop, so a null row costs only a store.
                Int64 nullValue = _resultColumn.NullValue.longValue;
                // Rows are independent: res[j] depends only on values[i][j], so every slot from 0
                // to count - 1 is overwritten whatever it held before, and slots from count onward
                // are left alone.
                for (Int32 j = 0; j != count; ++j)
                {
                    // Reset for every row, so a null found in one row does not carry into the
                    // next.
                    var isNull = false;
                    // Scans every source column, the first one included, because a null anywhere
                    // makes the whole difference null. _columns must hold at least values.Length
                    // entries, and _columns[i] must describe the same column as values[i].
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // A value counts as null only if its own column allows nulls and the value
                        // equals that column's own sentinel, compared in the source type through
                        // longValue. Columns may have different sentinels, so each value is
                        // checked against its own column's sentinel.
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][j])
                        {
                            // Stores the result sentinel. The break then stops the scan at the
                            // first null column, so later columns are not examined for this row.
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    // Skips the arithmetic, so the sentinel just stored is not overwritten by a
                    // difference.
                    if (isNull) continue;

                    // Starts from the first column and subtracts the others in order, left to
                    // right, so 20, 5 and 3 give (20 - 5) - 3 = 12. In the default unchecked
                    // context, an Int64 difference beyond the type's range wraps instead of
                    // throwing.
                    res[j] = values[0][j];
                    // Starts at index 1 because column 0 is the minuend already placed in res[j].
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // res[j] is the accumulator. If res were the same array as some values[i]
                        // with i of 1 or more, that column's value would already have been
                        // replaced by the first column's value when it is read here.
                        res[j] -= values[i][j];
                    }
                }
            }
            else
            {
                // The same left-to-right subtraction with no sentinel checks, used when _allowNull
                // is false.
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int64 columns into an Int32 result. Each operand is narrowed to Int32 before
        /// the subtraction, and in an unchecked context only its low 32 bits survive, so 4294967301
        /// (2^32 + 5) becomes 5.
        /// </summary>
        internal override void Op(Int64[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Sentinels are compared as Int64 against the source values before any
                        // narrowing, so a value that only wraps onto the sentinel after the cast
                        // is not treated as null.
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Narrowing each operand and then subtracting with wrap-around gives the same
                    // low 32 bits as subtracting first and narrowing afterwards, because both are
                    // arithmetic modulo 2^32. For example, 2^32 + 7 minus 2 stores 5 either way.
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int64 columns into an Int16 result. Each operand keeps its low 16 bits, so
        /// (Int16)70000 is 4464. The compound subtraction is computed in Int32 and cast back to
        /// Int16, so 100 - 200 stores -100, while -32768 - 1 wraps to 32767.
        /// </summary>
        internal override void Op(Int64[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The null test still uses each source column's Int64 sentinel. Only the
                        // value stored for a null row is the Int16 shortValue of the result
                        // column.
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Both the narrowing and the later compound subtractions follow unchecked
                    // rules here, so no overflow exception is raised for any Int64 input.
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int64 columns into an SByte result. Each operand keeps its low 8 bits as a
        /// signed byte, so 300 becomes 44 and 200 becomes -56. The subtraction runs in Int32 and is
        /// cast back, so 10 - 20 stores -10, while -128 - 1 wraps to 127.
        /// </summary>
        internal override void Op(Int64[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Because the arithmetic is modulo 256, 300 - 44 stores 0: the operands become
                    // 44 and 44 before they are subtracted.
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int64 columns into a Byte result. Byte is unsigned, so a negative difference
        /// wraps modulo 256: 5 - 7 stores 254. Each Int64 operand is reduced to its low 8 bits
        /// first, so 256 becomes 0 and -1 becomes 255.
        /// </summary>
        internal override void Op(Int64[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The null check compares the full Int64 values, so a value of 256 is not
                        // taken for a column sentinel of 0 even though both narrow to the same
                        // byte.
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int64 columns into a Char result, treating Char as an unsigned 16-bit number.
        /// Operands keep their low 16 bits, so 65537 becomes 1. The difference wraps modulo 65536,
        /// so 1 - 2 stores the character with code 65535.
        /// </summary>
        internal override void Op(Int64[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Char minus Char is computed as Int32, and the compound assignment casts it
                    // back to Char, which is where the wrap to the 0..65535 range happens.
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int64 columns into a Double result. Each Int64 is converted to Double before
        /// subtracting, so magnitudes above 2^53 can lose their low digits: 9007199254740993
        /// converts to 9007199254740992. The subtraction itself does not throw; it rounds to the
        /// nearest Double.
        /// </summary>
        internal override void Op(Int64[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Source values are tested against each column's longValue sentinel, while
                        // the value stored for a null row is the result column's doubleValue.
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // Because each operand is rounded before it is subtracted,
                        // 9007199254740993 - 9007199254740992 yields 0 rather than 1.
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int64 columns into a Single result. Single keeps 24 significant bits, so
        /// integers above 16777216 may round; 16777217 becomes 16777216. Operands are rounded
        /// before the subtraction, so 16777217 - 16777216 yields 0, not 1.
        /// </summary>
        internal override void Op(Int64[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Large Int64 values convert to Single without overflow, since Single's range
                    // far exceeds Int64's; only precision is lost.
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int64 columns into a Decimal result. Int64 converts to Decimal exactly, and
        /// Decimal's range is far wider than Int64's, so 9223372036854775807 - (-1) stores
        /// 9223372036854775808 instead of wrapping as the Int64 overload would.
        /// </summary>
        internal override void Op(Int64[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The test uses the Int64 sentinel of each source column. The Decimal
                        // sentinel from the result column is used only as the stored value.
                        if (_columns[i].AllowNull && _columns[i].NullValue.longValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int32 columns into an Int64 result. Widening Int32 to Int64 is exact and
        /// happens before subtracting, so a few Int32 inputs cannot wrap here: 2147483647 - (-1)
        /// stores 2147483648.
        /// </summary>
        internal override void Op(Int32[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // For Int32 sources, each column's sentinel is read through intValue and
                        // compared with the unconverted Int32 value.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The cast widens the first operand before any arithmetic, so the whole chain
                    // of subtractions runs in 64 bits.
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int32 columns into an Int32 result. The casts change nothing, and in an
        /// unchecked context the subtraction wraps past Int32 limits: -2147483648 - 1 becomes
        /// 2147483647.
        /// </summary>
        internal override void Op(Int32[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Compares each Int32 value with its own column's intValue sentinel. Which
                        // sentinel is stored for a null row depends only on the result column.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // As in the Int64-to-Int64 overload, res[j] is the running total, so res
                        // must not be the same array as any values[i] with i of 1 or more.
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int32 columns into an Int16 result. Each operand keeps its low 16 bits, so
        /// (Int16)40000 is -25536. The compound subtraction wraps again on the way back to Int16.
        /// </summary>
        internal override void Op(Int32[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Narrowing operands first and wrapping the result give the same value as
                    // narrowing the exact Int32 difference: 40000 - 5 stores 39995 - 65536 =
                    // -25541 either way.
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int32 columns into an SByte result. Each operand keeps its low 8 bits, so
        /// (SByte)129 is -127 and (SByte)256 is 0. Differences outside -128..127 wrap modulo 256.
        /// </summary>
        internal override void Op(Int32[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // With unchecked conversion, no Int32 input can make these casts throw.
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int32 columns into a Byte result. Operands are reduced modulo 256, so (Byte)-1
        /// is 255, and differences wrap the same way, so 3 - 4 stores 255.
        /// </summary>
        internal override void Op(Int32[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Sentinels are compared as Int32, so -1 and 255 are distinct for the null
                        // test even though both become 255 as bytes.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int32 columns into a Char result. Operands keep their low 16 bits, so 65601
        /// becomes 65, the code of 'A'. Differences wrap into 0..65535.
        /// </summary>
        internal override void Op(Int32[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // A negative Int32 maps to a high code: -1 becomes 65535.
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int32 columns into a Double result. Every Int32 is exactly representable as a
        /// Double, so for a small number of columns the differences are exact: 2147483647 -
        /// (-2147483648) stores 4294967295.
        /// </summary>
        internal override void Op(Int32[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Compares Int32 source values with intValue sentinels. The doubleValue of
                        // the result column is what a null row receives.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int32 columns into a Single result. Int32 magnitudes above 2^24 may round on
        /// conversion: 16777219 becomes 16777220, so 16777219 - 16777218 yields 2 instead of 1.
        /// </summary>
        internal override void Op(Int32[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Only precision can be lost here; no Int32 value overflows Single.
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int32 columns into a Decimal result. Conversion is exact and Decimal
        /// subtraction of such values stays well inside Decimal's range, so the stored difference
        /// is exact.
        /// </summary>
        internal override void Op(Int32[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Uses each source column's intValue sentinel. The Decimal sentinel
                        // written for a null row comes from the result column.
                        if (_columns[i].AllowNull && _columns[i].NullValue.intValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int16 columns into an Int64 result. Every Int16 widens exactly, so for example
        /// -32768 - 32767 stores -65535 without any wrap.
        /// </summary>
        internal override void Op(Int16[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // For Int16 sources, sentinels are read through shortValue and compared in
                        // Int16 terms before any widening.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int16 columns into an Int32 result. Widening is exact, and differences of a
        /// few Int16 values stay far inside Int32, so 32767 - (-32768) stores 65535.
        /// </summary>
        internal override void Op(Int16[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Compares each Int16 value with its column's shortValue. The Int32
                        // sentinel stored for a null row is independent of the source columns.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int16 columns into an Int16 result. Each subtraction is computed in Int32 and
        /// cast back, so 32767 - (-1) wraps to -32768.
        /// </summary>
        internal override void Op(Int16[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Source and result share a type here, but the comparison uses each source
                        // column's sentinel and the stored value uses the result column's
                        // sentinel, which may differ.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // res[j] is the accumulator, so res must not be the same array as any
                        // values[i] with i of 1 or more.
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int16 columns into an SByte result. Operands keep their low 8 bits, so 200
        /// becomes -56 and -129 becomes 127. Differences wrap modulo 256.
        /// </summary>
        internal override void Op(Int16[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Narrowing first gives the same low 8 bits as narrowing the exact difference:
                    // 200 - 100 gives -56 - 100 = -156, which wraps to 100.
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int16 columns into a Byte result. Operands are reduced modulo 256, so -1
        /// becomes 255 and 256 becomes 0. A negative difference such as 1 - 2 stores 255.
        /// </summary>
        internal override void Op(Int16[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The cast reads only the low 8 bits of the Int16 value, so the high byte is
                    // lost before any subtraction.
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int16 columns into a Char result. A negative Int16 maps to a code at or above
        /// 32768: -1 becomes 65535 and -32768 becomes 32768. Differences wrap modulo 65536.
        /// </summary>
        internal override void Op(Int16[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The null test runs on the signed Int16 values before they are
                        // reinterpreted as Char codes.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int16 columns into a Double result. Int16 values and their small sums are
        /// exact in Double, so the stored difference equals the integer difference.
        /// </summary>
        internal override void Op(Int16[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Conversion to Double cannot overflow or lose digits for any Int16.
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int16 columns into a Single result. Every Int16 fits in Single's 24-bit
        /// significand, so with a few columns, 100 - 250 - 50 stores exactly -200.
        /// </summary>
        internal override void Op(Int16[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The shortValue sentinel of each source column is the one tested. The
                        // floatValue of the result column is stored for null rows.
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Int16 columns into a Decimal result. Conversion and subtraction are exact for
        /// these magnitudes.
        /// </summary>
        internal override void Op(Int16[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.shortValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Each operand becomes a Decimal with no fractional digits, so 5 - 7 stores -2
                    // with scale 0.
                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts SByte columns into an Int64 result. Negative SByte values sign-extend, so -1
        /// stays -1 and -128 - 127 stores -255.
        /// </summary>
        internal override void Op(SByte[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // For SByte sources, sentinels are read through sbyteValue and compared
                        // with the signed byte values.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts SByte columns into an Int32 result. Widening is exact, so 127 - (-128) stores
        /// 255 with no wrap.
        /// </summary>
        internal override void Op(SByte[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Compares each signed byte with its column's own sentinel. The Int32
                        // sentinel stored for a null row comes from the result column.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts SByte columns into an Int16 result. Each operand widens exactly, and the
        /// compound subtraction runs in Int32 before the cast back, so -128 - 127 stores -255.
        /// </summary>
        internal override void Op(SByte[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The cast sign-extends, so an SByte of -5 enters the subtraction as Int16 -5.
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts SByte columns into an SByte result. The subtraction is computed in Int32 and
        /// cast back, so -128 - 1 wraps to 127 and 100 - (-100) wraps to -56.
        /// </summary>
        internal override void Op(SByte[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The comparison and the stored value use different sentinels: the source
                        // column's and the result column's.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // As in the other same-type overloads, res must not be the same array as
                        // any values[i] with i of 1 or more, since res[j] holds the running total.
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts SByte columns into a Byte result. Negative operands map to high bytes, so -1
        /// becomes 255, and a negative difference wraps modulo 256: 5 - 10 stores 251.
        /// </summary>
        internal override void Op(SByte[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Reinterpreting a signed byte as unsigned keeps the same bit pattern, so -128
                    // enters as 128.
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts SByte columns into a Char result. A negative SByte becomes a code near the top
        /// of the Char range: -1 becomes 65535. Differences wrap modulo 65536.
        /// </summary>
        internal override void Op(SByte[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The sign extension happens before the Char reinterpretation, which is why -1
                    // maps to 65535 and not to 255.
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts SByte columns into a Double result. Every value and difference is exact in
        /// Double.
        /// </summary>
        internal override void Op(SByte[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Tests signed byte values against sbyteValue sentinels. The doubleValue
                        // of the result column is stored for null rows.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts SByte columns into a Single result. SByte values and their small sums are
        /// exact in Single.
        /// </summary>
        internal override void Op(SByte[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // No rounding or overflow can arise from converting an SByte.
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts SByte columns into a Decimal result. Conversion and subtraction are exact, so
        /// -100 - 28 stores -128.
        /// </summary>
        internal override void Op(SByte[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The sentinel compared here is the source column's sbyteValue. The
                        // Decimal written for a null row is the result column's decimalValue.
                        if (_columns[i].AllowNull && _columns[i].NullValue.sbyteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Byte columns into an Int64 result. Byte is unsigned and widens by
        /// zero-extension, so 0 - 255 stores -255.
        /// </summary>
        internal override void Op(Byte[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // For Byte sources, sentinels are read through byteValue and compared with
                        // the unsigned bytes.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Byte columns into an Int32 result. Widening is exact, so differences range
        /// from -255 upward as more columns are subtracted, with no wrap.
        /// </summary>
        internal override void Op(Byte[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Each byte is compared with its own column's sentinel. The stored Int32
                        // sentinel depends only on the result column.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Byte columns into an Int16 result. Operands widen exactly, and the Int32
        /// arithmetic is cast back to Int16, so 10 - 255 stores -245.
        /// </summary>
        internal override void Op(Byte[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Zero-extension means 200 enters as 200, not as a negative number.
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Byte columns into an SByte result. Each operand keeps its bits as a signed
        /// byte, so 200 becomes -56. The subtraction wraps modulo 256, so 200 - 100 gives -56 - 100
        /// = -156, which wraps to 100.
        /// </summary>
        internal override void Op(Byte[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The null test sees the unsigned byte, so a sentinel of 200 matches a
                        // stored 200 before it is reinterpreted as -56.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Byte columns into a Byte result. A negative difference wraps modulo 256, so 10
        /// - 20 stores 246.
        /// </summary>
        internal override void Op(Byte[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The comparison uses the source column's sentinel, and the stored value
                        // uses the result column's, even though both are bytes.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // res[j] is the running total, so res must not be the same array as any
                        // values[i] with i of 1 or more.
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Byte columns into a Char result. Bytes widen to codes 0..255, and negative
        /// differences wrap to the top of the Char range: 0 - 1 stores 65535.
        /// </summary>
        internal override void Op(Byte[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Zero-extension keeps the byte value unchanged, so 65 becomes 'A'.
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Byte columns into a Double result. Every value and difference is exact.
        /// </summary>
        internal override void Op(Byte[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Tests bytes against byteValue sentinels. The doubleValue of the result
                        // column is stored for null rows.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Byte columns into a Single result. All byte values and their small sums are
        /// exact in Single.
        /// </summary>
        internal override void Op(Byte[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // No rounding or overflow can come from converting a Byte.
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Byte columns into a Decimal result. Conversion and subtraction are exact, so 3
        /// - 250 stores -247.
        /// </summary>
        internal override void Op(Byte[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Compares each byte with its column's byteValue sentinel before any
                        // conversion to Decimal.
                        if (_columns[i].AllowNull && _columns[i].NullValue.byteValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Char columns into an Int64 result, using each character's code as an unsigned
        /// number: 'a' - 'A' stores 97 - 65 = 32.
        /// </summary>
        internal override void Op(Char[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // For Char sources, sentinels are read through charValue and compared code
                        // for code.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Char columns into an Int32 result. Codes widen exactly, so 'A' - 'a' stores
        /// -32.
        /// </summary>
        internal override void Op(Char[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The sentinel match compares characters, so only the exact code of that
                        // column's sentinel counts as null.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Char columns into an Int16 result. Codes above 32767 become negative, so code
        /// 65535 enters as -1. Differences wrap within the Int16 range.
        /// </summary>
        internal override void Op(Char[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The reinterpretation keeps all 16 bits, so code 32768 enters as -32768.
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Char columns into an SByte result. Only the low 8 bits of each code survive,
        /// so code 321 becomes 65 and code 200 becomes -56. Differences wrap modulo 256.
        /// </summary>
        internal override void Op(Char[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // High bytes of the code are discarded before subtracting, so 'A' (65) and
                    // code 321 give a difference of 0.
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Char columns into a Byte result. Each code keeps its low 8 bits, and
        /// differences wrap modulo 256, so 'a' - 'b' stores 255.
        /// </summary>
        internal override void Op(Char[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Codes above 255 lose their high byte: 256 becomes 0.
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Char columns into a Char result. The difference is computed in Int32 and cast
        /// back, so 'a' - 'A' stores code 32 (a space) and 'A' - 'a' wraps to 65504.
        /// </summary>
        internal override void Op(Char[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Source and result sentinels are separate values, even though both are
                        // characters.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // res[j] accumulates the result, so res must not be the same array as any
                        // values[i] with i of 1 or more.
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Char columns into a Double result. Codes convert exactly, so 'z' - 'a' stores
        /// 25.
        /// </summary>
        internal override void Op(Char[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Tests characters against charValue sentinels. The doubleValue of the
                        // result column is stored for null rows.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Char columns into a Single result. All 16-bit codes fit in Single's
        /// significand, so small differences are exact.
        /// </summary>
        internal override void Op(Char[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // No rounding arises from converting a Char.
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Char columns into a Decimal result. Conversion and subtraction are exact, so
        /// '0' - '9' stores -9.
        /// </summary>
        internal override void Op(Char[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Compares each character with its column's charValue sentinel before
                        // conversion.
                        if (_columns[i].AllowNull && _columns[i].NullValue.charValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Double columns into an Int64 result. Each operand is truncated toward zero
        /// before subtracting, so 5.2 - 2.6 stores 5 - 2 = 3, not the truncated exact difference 2.
        /// A NaN or out-of-range operand gives an unspecified Int64 in an unchecked context.
        /// </summary>
        internal override void Op(Double[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Sentinels are compared as Doubles with ==, so a NaN sentinel never
                        // matches, because NaN is not equal to anything, itself included.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Truncation toward zero means -2.9 becomes -2, not -3.
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Double columns into an Int32 result. Operands are truncated toward zero first,
        /// so 5.9 - 0.9 stores 5 - 0 = 5. Values outside the Int32 range, NaN and infinities give
        /// unspecified results in an unchecked context.
        /// </summary>
        internal override void Op(Double[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The comparison uses each column's doubleValue, so it matches only exact
                        // bit-equal values apart from the usual equality of 0.0 and -0.0.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Double columns into an Int16 result. Each operand is truncated toward zero, so
        /// 3.99 becomes 3. Operands outside -32768..32767 give an unspecified Int16 in an unchecked
        /// context. Differences wrap within Int16.
        /// </summary>
        internal override void Op(Double[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Truncation happens per operand before any wrap, so 1.5 - 1.5 stores 0 and
                    // 2.5 - 1.5 stores 1.
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Double columns into an SByte result. Operands are truncated toward zero, so
        /// -1.7 becomes -1. Operands outside -128..127 give an unspecified SByte in an unchecked
        /// context.
        /// </summary>
        internal override void Op(Double[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The subtraction of already-truncated operands wraps modulo 256, so 100.0 -
                    // (-100.0) stores -56.
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Double columns into a Byte result. Truncation toward zero maps -0.5 to 0,
        /// which is in range. Operands outside 0..255 after truncation give an unspecified Byte in
        /// an unchecked context.
        /// </summary>
        internal override void Op(Double[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Differences of in-range bytes wrap modulo 256, so 1.0 - 2.0 stores 255.
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Double columns into a Char result. Each operand is truncated to a code, so
        /// 65.9 becomes 'A'. Operands outside 0..65535 give an unspecified Char in an unchecked
        /// context.
        /// </summary>
        internal override void Op(Double[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The difference of codes wraps modulo 65536, so 0.0 - 1.0 stores code 65535.
                    res[j] = (char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (char)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Double columns into a Double result using IEEE arithmetic. Nothing throws:
        /// overflow gives an infinity, infinity minus infinity gives NaN, and a NaN operand makes
        /// the difference NaN.
        /// </summary>
        internal override void Op(Double[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // A NaN sentinel cannot match any value through ==, so NaN rows are
                        // subtracted like other values and yield NaN.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // The operands are not converted, so this overload carries no precision
                        // loss beyond the subtraction's own rounding: 0.3 - 0.1 stores
                        // 0.19999999999999998.
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Double columns into a Single result. Each operand is rounded to the nearest
        /// Single first, and magnitudes beyond Single's range become infinities. The subtraction
        /// then runs in Single precision.
        /// </summary>
        internal override void Op(Double[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Rounding each operand before subtracting can lose a small difference:
                    // 1.00000001 and 1.0 both become 1.0f, giving 0.
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Double columns into a Decimal result. Converting a Double to Decimal throws
        /// OverflowException for NaN, infinities and magnitudes beyond Decimal's range, and the
        /// throw leaves the rows before it already written in res.
        /// </summary>
        internal override void Op(Double[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The null test runs before the Decimal conversion, so a null row whose
                        // value is a NaN sentinel is stored as null only if the == comparison
                        // matches, which it cannot for NaN.
                        if (_columns[i].AllowNull && _columns[i].NullValue.doubleValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Each operand is converted on its own, so a single out-of-range operand
                    // throws even if the difference would fit.
                    res[j] = (decimal)(Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (decimal)(Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (decimal)(Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (decimal)(Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Single columns into an Int64 result. Operands are truncated toward zero, so
        /// 7.9f - 2.1f stores 7 - 2 = 5. NaN, infinities and out-of-range values give unspecified
        /// results in an unchecked context.
        /// </summary>
        internal override void Op(Single[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // For Single sources, sentinels are read through floatValue. As with
                        // Double, a NaN sentinel never matches.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Truncation toward zero maps -0.9f to 0.
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Single columns into an Int32 result. Operands are truncated toward zero first,
        /// and values outside the Int32 range give unspecified results in an unchecked context.
        /// </summary>
        internal override void Op(Single[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Large Single values are already integers, so 16777216f converts to exactly
                    // 16777216.
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Single columns into an Int16 result. Operands are truncated toward zero, so
        /// 12.7f becomes 12, and those outside the Int16 range give unspecified results in an
        /// unchecked context.
        /// </summary>
        internal override void Op(Single[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The Int16 subtraction then wraps, so 32767f - (-1f) stores -32768.
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Single columns into an SByte result. Operands are truncated toward zero, so
        /// -3.5f becomes -3, and those outside -128..127 give unspecified results in an unchecked
        /// context.
        /// </summary>
        internal override void Op(Single[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Differences wrap modulo 256, so 127f - (-1f) stores -128.
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Single columns into a Byte result. Operands are truncated toward zero, so
        /// 9.99f becomes 9, and those outside 0..255 after truncation give unspecified results in
        /// an unchecked context.
        /// </summary>
        internal override void Op(Single[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Differences wrap modulo 256, so 0f - 1f stores 255.
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Single columns into a Char result by way of UInt16. Each operand is truncated
        /// to an unsigned 16-bit integer and then taken as a code, so 65.7f becomes 'A'. Operands
        /// outside 0..65535 give unspecified results in an unchecked context.
        /// </summary>
        internal override void Op(Single[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Compares each Single with its column's floatValue sentinel before either
                        // cast is applied.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The two casts run inner first: (ushort) truncates, then (char) reinterprets
                    // the same 16 bits, so 97f - 1f stores code 96.
                    res[j] = (char)(ushort)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (char)(ushort)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (char)(ushort)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (char)(ushort)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Single columns into a Double result. Widening is exact, so the Double carries
        /// the Single's rounding error: 0.1f becomes 0.100000001490116..., not 0.1.
        /// </summary>
        internal override void Op(Single[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The floatValue sentinels of the sources are tested. The doubleValue of
                        // the result column is stored for null rows.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Subtracting in Double keeps more precision than the Single inputs have, so
                    // the result is exact for most pairs of Single values.
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Single columns into a Single result with IEEE arithmetic. Nothing throws:
        /// overflow becomes an infinity and NaN propagates.
        /// </summary>
        internal override void Op(Single[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Source and result sentinels are separate values. A NaN sentinel in a
                        // source column cannot match any value through ==.
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // res[j] holds the running total, so res must not be the same array as any
                        // values[i] with i of 1 or more.
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Single columns into a Decimal result. Converting a Single to Decimal throws
        /// OverflowException for NaN, infinities and magnitudes beyond Decimal's range, which stops
        /// the call partway through res.
        /// </summary>
        internal override void Op(Single[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.floatValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Each operand is converted before subtracting, so one unconvertible operand
                    // throws even when the other columns are ordinary values.
                    res[j] = (decimal)(Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (decimal)(Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (decimal)(Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (decimal)(Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Decimal columns into an Int64 result. Each operand is truncated toward zero,
        /// so 7.9m - 2.1m stores 7 - 2 = 5. A Decimal whose truncated value is outside the Int64
        /// range throws OverflowException regardless of checked or unchecked context.
        /// </summary>
        internal override void Op(Decimal[][] values, Int64[] res, int count)
        {
            if (_allowNull)
            {
                Int64 nullValue = _resultColumn.NullValue.longValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Decimal equality is numeric, so 1.0m and 1.00m both match a sentinel of
                        // 1m.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // After both operands are in range, the Int64 subtraction itself wraps in an
                    // unchecked context instead of throwing.
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int64)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int64)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Decimal columns into an Int32 result. Operands are truncated toward zero, and
        /// those outside the Int32 range throw OverflowException in any context.
        /// </summary>
        internal override void Op(Decimal[][] values, Int32[] res, int count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _resultColumn.NullValue.intValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Compares each Decimal with its column's decimalValue sentinel before
                        // truncation, so 5.5m does not match a sentinel of 5m.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int32)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int32)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Decimal columns into an Int16 result. (Int16)40000m throws OverflowException
        /// rather than wrapping, unlike the integer-source overloads.
        /// </summary>
        internal override void Op(Decimal[][] values, Int16[] res, int count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _resultColumn.NullValue.shortValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Truncation toward zero maps -1.9m to -1. The Int16 subtraction of in-range
                    // operands can still wrap.
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Int16)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Int16)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Decimal columns into an SByte result. Operands are truncated toward zero, and
        /// any outside -128..127 throw OverflowException.
        /// </summary>
        internal override void Op(Decimal[][] values, SByte[] res, int count)
        {
            if (_allowNull)
            {
                SByte nullValue = _resultColumn.NullValue.sbyteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Once converted, differences wrap modulo 256, so 100m - (-100m) stores -56.
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (SByte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (SByte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Decimal columns into a Byte result. (Byte)-1m throws OverflowException, but
        /// (Byte)-0.5m is 0, because truncation happens before the range check.
        /// </summary>
        internal override void Op(Decimal[][] values, Byte[] res, int count)
        {
            if (_allowNull)
            {
                Byte nullValue = _resultColumn.NullValue.byteValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // Differences of in-range operands wrap modulo 256, so 3m - 4m stores 255.
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Byte)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Byte)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Decimal columns into a Char result. Each operand is truncated to a code, so
        /// 66.6m becomes 'B'. Values whose truncation falls outside 0..65535 throw
        /// OverflowException.
        /// </summary>
        internal override void Op(Decimal[][] values, Char[] res, int count)
        {
            if (_allowNull)
            {
                Char nullValue = _resultColumn.NullValue.charValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    // The code subtraction wraps modulo 65536, so 0m - 1m stores code 65535.
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Char)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Char)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Decimal columns into a Double result. Conversion rounds to the nearest Double
        /// and does not throw, so 0.1m becomes the Double closest to 0.1.
        /// </summary>
        internal override void Op(Decimal[][] values, Double[] res, int count)
        {
            if (_allowNull)
            {
                Double nullValue = _resultColumn.NullValue.doubleValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // The decimalValue sentinels of the sources are tested. The doubleValue of
                        // the result column is stored for null rows.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Double)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Double)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Decimal columns into a Single result. Operands are rounded to Single's 24-bit
        /// precision first, so 16777217m becomes 16777216f.
        /// </summary>
        internal override void Op(Decimal[][] values, Single[] res, int count)
        {
            if (_allowNull)
            {
                Single nullValue = _resultColumn.NullValue.floatValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Compares Decimal values with decimalValue sentinels before rounding to
                        // Single.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Single)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Single)values[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts Decimal columns into a Decimal result. Decimal arithmetic always checks
        /// overflow, so a difference beyond Decimal's range throws OverflowException even in an
        /// unchecked context.
        /// </summary>
        internal override void Op(Decimal[][] values, Decimal[] res, int count)
        {
            if (_allowNull)
            {
                Decimal nullValue = _resultColumn.NullValue.decimalValue;
                for (Int32 j = 0; j != count; ++j)
                {
                    var isNull = false;
                    for (Int32 i = 0; i < values.Length; ++i)
                    {
                        // Source and result sentinels are separate Decimal values, and matching is
                        // numeric, so 2.50m equals 2.5m.
                        if (_columns[i].AllowNull && _columns[i].NullValue.decimalValue == values[i][j])
                        {
                            res[j] = nullValue;
                            isNull = true;
                            break;
                        }
                    }
                    if (isNull) continue;

                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        // res[j] is the accumulator, so res must not be the same array as any
                        // values[i] with i of 1 or more. A subtraction with mixed scales keeps the
                        // larger scale, so 1.5m - 0.25m stores 1.25m.
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
            else
            {
                for (Int32 j = 0; j != count; ++j)
                {
                    res[j] = (Decimal)values[0][j];
                    for (Int32 i = 1; i < values.Length; ++i)
                    {
                        res[j] -= (Decimal)values[i][j];
                    }
                }
            }
        }
    }
}
