/*
 * Fills a result array with the row-by-row product of two numeric column arrays, with one overload
 * for each combination of left element type (int or Int16), right element type and result element
 * type. In every overload, when the inherited _allowNull flag is set, the null settings of
 * _columns[0], _columns[1] and _resultColumn are read once. The loop then walks rows 0 to count-1
 * and writes the result column's null value wherever an operand equals its own column's null
 * value, and the product otherwise. When the flag is clear, every null test is skipped. Operands
 * meet under C#'s usual numeric promotion and the product is then cast to the result type, so
 * truncation, narrowing and precision loss depend on each overload's cast. Callers must set the
 * column metadata first and pass arrays holding at least count elements.
 */
using System;
namespace C1.DataEngine
{
    /// <summary>
    /// DataEngine internal class to compute a binary operation, used to support the compiled expressions mechanism.
    /// <para>Contains an <see cref="Op"/> method for computing the operation on all types of numeric Dataengine Columns.</para>
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// Multiplies an int column by a char column into bytes. The char is promoted to its UTF-16
        /// code as an int, so the product is an int, and in an unchecked context the Byte cast
        /// keeps only its low 8 bits: 10 times 'A' (65) is 650, stored as 650 - 512 = 138. With a
        /// count of zero or less neither loop runs and res is left as it was. Arrays shorter than
        /// count raise IndexOutOfRangeException at the first missing index, after the earlier rows
        /// are written.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, byte[] res, Int32 count)
        {
            // Null-aware path: the per-column settings are read once here, outside the loop, so
            // each row costs only array reads and comparisons.
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                // When the left column does not allow nulls, this 0 is never compared, because the
                // && in the row test stops at col1NullAllowed; a real 0 in the data is therefore
                // not taken for null.
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                char nll2 = col2NullAllowed ? _columns[1].NullValue.charValue : '\0';
                // A null row takes the result column's own null value, not either operand's, so
                // the marker written always matches the element type of res.
                byte resNullVal = _resultColumn.NullValue.byteValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    // Either operand alone is enough to make the row null; the left test runs
                    // first, and the right one is skipped when the left already matched.
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                // No null markers are tested here: every row from 0 to count-1 receives the raw
                // product, even rows whose values happen to equal a column's null value.
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The (Int32) on the char only restates the promotion C# already applies. The product is
        /// an int, and in an unchecked context the Char cast keeps its low 16 bits. Example: 2
        /// times 'A' (65) is 130, stored as the char with code 130; 1000 times 'A' is 65,000, below
        /// 65,536, so it is kept whole.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                char nll2 = col2NullAllowed ? _columns[1].NullValue.charValue : '\0';
                // The result column here holds chars, so its null marker is read through charValue
                // to match res.
                char resNullVal = _resultColumn.NullValue.charValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Char)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Char)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// The multiply is done in Int32 before the Double cast, so the double always receives a
        /// whole number: 3 times 'A' is 195, stored as 195.0. The cast adds no rounding, since
        /// every Int32 converts to double exactly.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                char nll2 = col2NullAllowed ? _columns[1].NullValue.charValue : '\0';
                double resNullVal = _resultColumn.NullValue.doubleValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Double)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Double)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// The product is formed as an Int32 and then converted to Single, which holds integers
        /// exactly only up to 16,777,216. Above that the nearest float is stored, so a product of
        /// 16,777,217 is stored as 16,777,216f.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, float[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                char nll2 = col2NullAllowed ? _columns[1].NullValue.charValue : '\0';
                float resNullVal = _resultColumn.NullValue.floatValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Single)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Single)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// Every Int32 product converts to decimal exactly, so the Decimal cast only changes the
        /// type: 4 times 'A' (65) stores 260m with no fraction.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                char nll2 = col2NullAllowed ? _columns[1].NullValue.charValue : '\0';
                Decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Decimal)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Decimal)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// col1[i] is promoted to double and the product is a double. The Int64 cast truncates
        /// toward zero, so 3 times 2.5 (7.5) stores 7, and 3 times -2.5 stores -7 rather than -8.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                // The right column's marker is a double matched with ==, an exact comparison, so
                // only an equal double marks the row null; -0.0 and 0.0 count as equal.
                double nll2 = col2NullAllowed ? _columns[1].NullValue.doubleValue : 0;
                Int64 resNullVal = _resultColumn.NullValue.longValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The same truncation applies into Int32: 7 times 1.9 is 13.3, stored as 13. Because
        /// fractions are dropped, any product strictly between -1 and 1, such as 1 times 0.4,
        /// stores 0.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                double nll2 = col2NullAllowed ? _columns[1].NullValue.doubleValue : 0;
                Int32 resNullVal = _resultColumn.NullValue.intValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is truncated toward zero into Int16: 100 times 2.75 is 275.0, stored
        /// as 275, inside Int16's range of -32,768 to 32,767.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                double nll2 = col2NullAllowed ? _columns[1].NullValue.doubleValue : 0;
                Int16 resNullVal = _resultColumn.NullValue.shortValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Within SByte's range of -128 to 127 the double product is truncated toward zero: -4
        /// times 10.9 is -43.6, stored as -43.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                double nll2 = col2NullAllowed ? _columns[1].NullValue.doubleValue : 0;
                SByte resNullVal = _resultColumn.NullValue.sbyteValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Within Byte's range of 0 to 255 the double product is truncated toward zero: 2 times
        /// 99.6 is 199.2, stored as 199.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                double nll2 = col2NullAllowed ? _columns[1].NullValue.doubleValue : 0;
                Byte resNullVal = _resultColumn.NullValue.byteValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is converted to UInt16 and then to Char, so the fraction is dropped
        /// first: 6 times 10.9 is 65.4, which becomes 65 and is stored as 'A'.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                double nll2 = col2NullAllowed ? _columns[1].NullValue.doubleValue : 0;
                // For a char result column, the null marker comes through charValue so that it can
                // be written straight into res.
                Char resNullVal = _resultColumn.NullValue.charValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Char)(UInt16)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Char)(UInt16)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Both operands meet as doubles, so the stored value is the plain double product and the
        /// outer cast changes nothing: 3 times 0.5 stores 1.5. The int side adds no rounding, since
        /// every Int32 is exact in a double.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                double nll2 = col2NullAllowed ? _columns[1].NullValue.doubleValue : 0;
                Double resNullVal = _resultColumn.NullValue.doubleValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The product is computed in double and only then rounded to the nearest float, so 1 times
        /// 0.1 stores 0.1f, whose exact value differs from the double 0.1.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                double nll2 = col2NullAllowed ? _columns[1].NullValue.doubleValue : 0;
                Single resNullVal = _resultColumn.NullValue.floatValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Single)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Single)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The double product is converted to decimal, and that conversion raises OverflowException
        /// when the product is NaN, infinite or beyond decimal's range. Such a row ends the call,
        /// leaving the rows before it already written and the rows after it untouched.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                double nll2 = col2NullAllowed ? _columns[1].NullValue.doubleValue : 0;
                Decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// With a float right column, the int is converted to float and the multiply is done in
        /// single precision. Large ints can therefore lose digits before multiplying: 16,777,217
        /// times 1.0f gives 16,777,216f, which the Int64 cast stores as 16,777,216.
        /// </summary>
        internal override void Op(int[] col1, Single[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                // The float marker is compared with == against float elements, so only an exactly
                // equal float marks the row null.
                float nll2 = col2NullAllowed ? _columns[1].NullValue.floatValue : 0;
                Int64 resNullVal = _resultColumn.NullValue.longValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float product is truncated toward zero into Int32: 4 times 2.5f is 10.0f, stored as
        /// 10, and 3 times 1.5f is 4.5f, stored as 4.
        /// </summary>
        internal override void Op(int[] col1, Single[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                float nll2 = col2NullAllowed ? _columns[1].NullValue.floatValue : 0;
                Int32 resNullVal = _resultColumn.NullValue.intValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float product is truncated toward zero into Int16, so negative values move up toward
        /// zero: -3 times 2.5f is -7.5f, stored as -7.
        /// </summary>
        internal override void Op(int[] col1, Single[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                float nll2 = col2NullAllowed ? _columns[1].NullValue.floatValue : 0;
                Int16 resNullVal = _resultColumn.NullValue.shortValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Within SByte's range the float product is truncated toward zero: 10 times 1.25f is
        /// 12.5f, stored as 12.
        /// </summary>
        internal override void Op(int[] col1, Single[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                float nll2 = col2NullAllowed ? _columns[1].NullValue.floatValue : 0;
                SByte resNullVal = _resultColumn.NullValue.sbyteValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Within Byte's range the float product is truncated toward zero: 2 times 100.5f is
        /// 201.0f, stored as 201.
        /// </summary>
        internal override void Op(int[] col1, Single[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                float nll2 = col2NullAllowed ? _columns[1].NullValue.floatValue : 0;
                Byte resNullVal = _resultColumn.NullValue.byteValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float product passes through UInt16 before Char, so the fraction is dropped first: 5
        /// times 13.0f is 65.0f, which becomes 65 and is stored as 'A'.
        /// </summary>
        internal override void Op(int[] col1, Single[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                float nll2 = col2NullAllowed ? _columns[1].NullValue.floatValue : 0;
                Char resNullVal = _resultColumn.NullValue.charValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Char)(UInt16)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Char)(UInt16)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The multiply is done in float and only the finished float is widened, so the double
        /// carries float rounding: 3 times 0.1f gives 0.3f, stored as 0.30000001192092896 rather
        /// than 0.3.
        /// </summary>
        internal override void Op(int[] col1, Single[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                float nll2 = col2NullAllowed ? _columns[1].NullValue.floatValue : 0;
                Double resNullVal = _resultColumn.NullValue.doubleValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The result stays in float, so it has float's precision of roughly seven significant
        /// digits, and an int above 16,777,216 is rounded to float before the multiply.
        /// </summary>
        internal override void Op(int[] col1, Single[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                float nll2 = col2NullAllowed ? _columns[1].NullValue.floatValue : 0;
                Single resNullVal = _resultColumn.NullValue.floatValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Single)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Single)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The float product is converted to decimal, which raises OverflowException on NaN,
        /// infinity or a value beyond decimal's range and ends the call at that row. A finite
        /// product such as 3 times 0.5f stores 1.5m.
        /// </summary>
        internal override void Op(int[] col1, Single[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                float nll2 = col2NullAllowed ? _columns[1].NullValue.floatValue : 0;
                Decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The decimal operand is cast to Int32 before the multiply. That cast truncates toward
        /// zero and raises OverflowException when the decimal lies outside Int32's range. The
        /// multiply itself is plain Int32, so 5 times 2.9m becomes 5 times 2 and stores 10, not the
        /// 14.5 the exact product would give.
        /// </summary>
        internal override void Op(int[] col1, Decimal[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                // Decimal markers compare by value, not by scale, so a stored 1.00m matches a null
                // value of 1.0m.
                Decimal nll2 = col2NullAllowed ? _columns[1].NullValue.decimalValue : 0;
                Int64 resNullVal = _resultColumn.NullValue.longValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int64)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int64)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// The decimal is truncated toward zero before the Int32 multiply: -3 times -1.5m becomes
        /// -3 times -1 and stores 3.
        /// </summary>
        internal override void Op(int[] col1, Decimal[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                Decimal nll2 = col2NullAllowed ? _columns[1].NullValue.decimalValue : 0;
                Int32 resNullVal = _resultColumn.NullValue.intValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int32)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int32)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// Because the decimal is truncated first, small factors vanish: 7 times 0.99m becomes 7
        /// times 0 and stores 0, although the exact product is 6.93.
        /// </summary>
        internal override void Op(int[] col1, Decimal[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                Decimal nll2 = col2NullAllowed ? _columns[1].NullValue.decimalValue : 0;
                Int16 resNullVal = _resultColumn.NullValue.shortValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int16)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int16)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// The decimal is truncated to Int32 and the Int32 product is narrowed to SByte: 4 times
        /// 3.5m becomes 4 times 3 and stores 12.
        /// </summary>
        internal override void Op(int[] col1, Decimal[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                Decimal nll2 = col2NullAllowed ? _columns[1].NullValue.decimalValue : 0;
                SByte resNullVal = _resultColumn.NullValue.sbyteValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (SByte)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (SByte)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// The decimal is truncated to Int32 before the multiply, and the Int32 product is narrowed
        /// to Byte: 20 times 12.75m becomes 20 times 12 and stores 240.
        /// </summary>
        internal override void Op(int[] col1, Decimal[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                Decimal nll2 = col2NullAllowed ? _columns[1].NullValue.decimalValue : 0;
                Byte resNullVal = _resultColumn.NullValue.byteValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Byte)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Byte)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// The decimal is truncated to Int32, and in an unchecked context the Char cast keeps the
        /// low 16 bits of the Int32 product: 13 times 5.5m becomes 13 times 5, which is 65, stored
        /// as 'A'.
        /// </summary>
        internal override void Op(int[] col1, Decimal[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                Decimal nll2 = col2NullAllowed ? _columns[1].NullValue.decimalValue : 0;
                Char resNullVal = _resultColumn.NullValue.charValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Char)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Char)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// The fraction is dropped before widening to double: 5 times 2.9m stores 10.0, while the
        /// decimal-result overload stores 14.5m for the same pair.
        /// </summary>
        internal override void Op(int[] col1, Decimal[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                Decimal nll2 = col2NullAllowed ? _columns[1].NullValue.decimalValue : 0;
                Double resNullVal = _resultColumn.NullValue.doubleValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Double)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Double)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// The truncated decimal can turn the whole product to zero: 2 times 0.5m becomes 2 times 0
        /// and stores 0f.
        /// </summary>
        internal override void Op(int[] col1, Decimal[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                Decimal nll2 = col2NullAllowed ? _columns[1].NullValue.decimalValue : 0;
                Single resNullVal = _resultColumn.NullValue.floatValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Single)(col1[i] * (Int32)col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Single)(col1[i] * (Int32)col2[i]);
                }
            }
        }

        /// <summary>
        /// The multiply is done in decimal, so fractions are kept: 5 times 2.9m stores 14.5m.
        /// </summary>
        internal override void Op(int[] col1, Decimal[] col2, Decimal[] res, Int32 count)
        {
            // The decimal multiply raises OverflowException, whether or not the context is
            // checked, when the product exceeds decimal's range; that row ends the call, leaving
            // the earlier rows already written.
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int32 nll1 = col1NullAllowed ? _columns[0].NullValue.intValue : 0;
                Decimal nll2 = col2NullAllowed ? _columns[1].NullValue.decimalValue : 0;
                Decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The Int16 is widened to Int64, so the product is an Int64 and the cast only restates its
        /// type: -3 times 4,000,000,000 stores -12,000,000,000.
        /// </summary>
        internal override void Op(Int16[] col1, Int64[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                // The left marker is read as shortValue to match the Int16 elements; in the ==
                // test both sides are promoted to int, so the comparison is exact.
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int64 nll2 = col2NullAllowed ? _columns[1].NullValue.longValue : 0;
                Int64 resNullVal = _resultColumn.NullValue.longValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The Int64 product is cast to Int32, which keeps only its low 32 bits in an unchecked
        /// context. Example: 2 times 3,000,000,000 is 6,000,000,000, stored as 6,000,000,000 -
        /// 4,294,967,296 = 1,705,032,704.
        /// </summary>
        internal override void Op(Int16[] col1, Int64[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int64 nll2 = col2NullAllowed ? _columns[1].NullValue.longValue : 0;
                // For an Int32 result column, the marker written for null rows is read through
                // intValue.
                Int32 resNullVal = _resultColumn.NullValue.intValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The Int64 product is cast to Int16, which keeps its low 16 bits in an unchecked context:
        /// 200 times 200 is 40,000, stored as 40,000 - 65,536 = -25,536.
        /// </summary>
        internal override void Op(Int16[] col1, Int64[] col2, Int16[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int64 nll2 = col2NullAllowed ? _columns[1].NullValue.longValue : 0;
                Int16 resNullVal = _resultColumn.NullValue.shortValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int16)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The Int64 product is cast to SByte, which keeps its low 8 bits as a signed value in an
        /// unchecked context: 20 times 10 is 200, stored as 200 - 256 = -56.
        /// </summary>
        internal override void Op(Int16[] col1, Int64[] col2, SByte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int64 nll2 = col2NullAllowed ? _columns[1].NullValue.longValue : 0;
                SByte resNullVal = _resultColumn.NullValue.sbyteValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (SByte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The Int64 product is cast to Byte, which keeps its low 8 bits in an unchecked context,
        /// so negatives wrap upward: -1 times 1 is -1, stored as 255.
        /// </summary>
        internal override void Op(Int16[] col1, Int64[] col2, Byte[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int64 nll2 = col2NullAllowed ? _columns[1].NullValue.longValue : 0;
                Byte resNullVal = _resultColumn.NullValue.byteValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Byte)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// In an unchecked context the Char cast keeps the low 16 bits of the Int64 product: 3
        /// times 21,867 is 65,601, which is 65,536 + 65, so 'A' is stored.
        /// </summary>
        internal override void Op(Int16[] col1, Int64[] col2, Char[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int64 nll2 = col2NullAllowed ? _columns[1].NullValue.longValue : 0;
                Char resNullVal = _resultColumn.NullValue.charValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Char)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Char)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The Int64 product is converted to double, which is exact only up to
        /// 9,007,199,254,740,992 in magnitude; larger products are rounded to the nearest double.
        /// </summary>
        internal override void Op(Int16[] col1, Int64[] col2, Double[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int64 nll2 = col2NullAllowed ? _columns[1].NullValue.longValue : 0;
                Double resNullVal = _resultColumn.NullValue.doubleValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Double)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Double)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The Int64 product is converted to float, which is exact only up to 16,777,216 in
        /// magnitude: 1 times 16,777,217 stores 16,777,216f.
        /// </summary>
        internal override void Op(Int16[] col1, Int64[] col2, Single[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int64 nll2 = col2NullAllowed ? _columns[1].NullValue.longValue : 0;
                Single resNullVal = _resultColumn.NullValue.floatValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Single)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Single)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// Every Int64 fits a decimal exactly, so the conversion only changes the type: -2 times 5
        /// stores -10m.
        /// </summary>
        internal override void Op(Int16[] col1, Int64[] col2, Decimal[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int64 nll2 = col2NullAllowed ? _columns[1].NullValue.longValue : 0;
                Decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Decimal)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The Int16 is widened to Int32 and the multiply is done in Int32; only its result is
        /// widened to Int64. Example: 300 times 1,000 is 300,000, stored as 300,000L.
        /// </summary>
        internal override void Op(Int16[] col1, Int32[] col2, Int64[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                // The right column holds Int32 values, so its marker is read through intValue and
                // compared with == as an int.
                Int32 nll2 = col2NullAllowed ? _columns[1].NullValue.intValue : 0;
                Int64 resNullVal = _resultColumn.NullValue.longValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int64)(col1[i] * col2[i]);
                }
            }
        }

        /// <summary>
        /// The Int16 is promoted to Int32 and the multiply is done in Int32, so the outer cast only
        /// restates the type: -7 times 6 stores -42.
        /// </summary>
        internal override void Op(Int16[] col1, Int32[] col2, Int32[] res, Int32 count)
        {
            if (_allowNull)
            {
                bool col1NullAllowed = _columns[0].AllowNull;
                bool col2NullAllowed = _columns[1].AllowNull;
                Int16 nll1 = col1NullAllowed ? _columns[0].NullValue.shortValue : (Int16)0;
                Int32 nll2 = col2NullAllowed ? _columns[1].NullValue.intValue : 0;
                Int32 resNullVal = _resultColumn.NullValue.intValue;
                for (Int32 i = 0; i < count; ++i)
                {
                    if ((col1NullAllowed && nll1 == col1[i]) ||
                     (col2NullAllowed && nll2 == col2[i]))
                        res[i] = resNullVal;
                    else
                        res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
            else
            {
                for (Int32 i = 0; i < count; ++i)
                {
                    res[i] = (Int32)(col1[i] * col2[i]);
                }
            }
        }
    }
}
