/*
 * Divides, row by row, a decimal column by a column of sbyte, byte, char, double or float values
 * and writes each quotient into a result array of the requested numeric type. Each Op overload
 * takes the two operand arrays, the result array and a count of rows to handle from index 0, and
 * reads state held by BinaryOperation: _allowNull chooses between a null-aware loop and a plain
 * loop, _columns[0] and _columns[1] describe the left and right operands, and _resultColumn
 * supplies the marker written for null rows. For integral divisors the decimal is first truncated
 * to the divisor's type and C# integer division runs on the promoted int values. For double and
 * float divisors the decimal is converted to that floating type and divided in floating point. A
 * final cast to the result type then truncates, narrows or widens that quotient.
 */
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Holds the division kernels for a decimal left operand. Op only reads _allowNull, _columns
    /// and _resultColumn and never sets them, so they must already describe the operand and result
    /// columns before any Op call.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Truncates each decimal toward zero to sbyte, divides by the sbyte divisor as int, and
        /// narrows to byte: 7.9m / 2 becomes (sbyte)7 / 2 = 3 and is stored as 3. A decimal that is
        /// outside -128..127 after truncation makes the sbyte conversion throw OverflowException.
        /// In an unchecked context a negative quotient wraps, so -7m / 2 = -3 is stored as 253.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
        {
            // With _allowNull false the null markers are never read and every row is divided;
            // keeping the marker tests in their own branch leaves them out of the plain loop.
            if (this._allowNull)
            {
                // Each operand is tested only if its own column allows nulls, while the result
                // marker is always taken from the result column.
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                // When the column does not allow nulls the 0 is only a placeholder, because the &&
                // in the loop short-circuits before it is compared.
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                sbyte nullValue1 = allowNull1 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resNullValue = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    // A row is null when either operand equals its column's marker. The test runs
                    // before the division, so a row whose divisor equals a divisor marker of 0
                    // yields resNullValue instead of throwing DivideByZeroException.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)((sbyte)col1[i] / col2[i]);
                }
            }
            else
            {
                // No marker test here, so all count rows are divided, and a zero divisor throws
                // DivideByZeroException.
                for (int i = 0; i < count; i++)
                    res[i] = (byte)((sbyte)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Same int quotient as the byte overload, stored as a UTF-16 code unit: 130m / 2 gives
        /// (sbyte) conversion of 130, which throws OverflowException, while 127m / 1 gives 127. In
        /// an unchecked context a negative quotient such as -6m / 3 = -2 is stored as 65534.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                sbyte nullValue1 = allowNull1 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                char resNullValue = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    // The result marker is copied as-is; it is not derived from either operand
                    // marker.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)((sbyte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)((sbyte)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The division is still integer division and happens before the implicit widening to
        /// double, so 7.9m / 2 stores 3.0 and not 3.95.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                sbyte nullValue1 = allowNull1 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                double resNullValue = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    // A null row gets the result column's double marker even though the quotient
                    // is computed as an int.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// Integer quotient widened to float. An sbyte by sbyte quotient lies in -128..128 (the top
        /// value comes from -128 / -1), so every stored float is exact.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                sbyte nullValue1 = allowNull1 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                float resNullValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// Integer quotient converted back to decimal, so fractions are dropped both by the
        /// truncating cast and by the integer division: 9.99m / 4 becomes 9 / 4 = 2 and is stored
        /// as 2m.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                sbyte nullValue1 = allowNull1 ? this._columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal resNullValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)((sbyte)col1[i] / col2[i]);
                }
            }
            else
            {
                // Plain loop; the decimal-to-sbyte conversion still throws OverflowException for
                // out-of-range values here.
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)((sbyte)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// (byte)col1[i] truncates toward zero and needs the result in 0..255: -0.5m becomes 0,
        /// while -1.5m or 256m throws OverflowException. The byte by byte division runs on int and
        /// widens to long without loss, so 255m / 2 stores 127.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                byte nullValue1 = allowNull1 ? this._columns[1].NullValue.byteValue : (byte)0;
                long resNullValue = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // A byte divisor marker of 0 makes every zero divisor a null row, so such rows
                    // never reach the division.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// Same path as the long overload with int storage. The quotient lies in 0..255, so it
        /// always fits.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                byte nullValue1 = allowNull1 ? this._columns[1].NullValue.byteValue : (byte)0;
                int resNullValue = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    // A zero divisor that does not equal the divisor column's marker still throws
                    // DivideByZeroException.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// The short cast keeps every quotient unchanged, because a byte by byte quotient lies in
        /// 0..255.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                byte nullValue1 = allowNull1 ? this._columns[1].NullValue.byteValue : (byte)0;
                short resNullValue = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (short)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (short)((byte)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Quotients above 127 do not fit in sbyte. In an unchecked context 200m / 1 gives 200,
        /// which is stored as -56.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                byte nullValue1 = allowNull1 ? this._columns[1].NullValue.byteValue : (byte)0;
                sbyte resNullValue = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)((byte)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The outer byte cast never changes the value, because the quotient of two bytes is at
        /// most 255.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                byte nullValue1 = allowNull1 ? this._columns[1].NullValue.byteValue : (byte)0;
                byte resNullValue = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)((byte)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The quotient becomes a code unit in 0..255: 130m / 2 gives 65, stored as char 65.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                byte nullValue1 = allowNull1 ? this._columns[1].NullValue.byteValue : (byte)0;
                char resNullValue = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)((byte)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Integer division happens before widening, so 5m / 2 stores 2.0.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                byte nullValue1 = allowNull1 ? this._columns[1].NullValue.byteValue : (byte)0;
                double resNullValue = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    // Comparing the decimal marker uses decimal equality, so 2.0m matches a marker
                    // of 2m despite the different scale.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// Same integer quotient widened to float. Values 0..255 are exact in float.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                byte nullValue1 = allowNull1 ? this._columns[1].NullValue.byteValue : (byte)0;
                float resNullValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// Fractions are lost before division: 255.9m / 16 becomes 255 / 16 = 15 and is stored as
        /// 15m.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                byte nullValue1 = allowNull1 ? this._columns[1].NullValue.byteValue : (byte)0;
                decimal resNullValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)((byte)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)((byte)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// (char)col1[i] truncates the decimal toward zero and throws OverflowException outside
        /// 0..65535. Two chars divide as int, so 65535m / 256 gives 255, widened to long.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                char nullValue1 = allowNull1 ? this._columns[1].NullValue.charValue : (char)0;
                long resNullValue = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // The divisor marker is a char, so only a divisor holding exactly that code
                    // unit marks the row null.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// The quotient of two chars lies in 0..65535 and always fits in int.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                char nullValue1 = allowNull1 ? this._columns[1].NullValue.charValue : (char)0;
                int resNullValue = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// A char by char quotient can exceed short's range. In an unchecked context 65535m / 1
        /// gives 65535, stored as -1.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                char nullValue1 = allowNull1 ? this._columns[1].NullValue.charValue : (char)0;
                short resNullValue = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    // Null rows take the short marker of the result column, whatever the operand
                    // markers are.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (short)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (short)((char)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Only quotients in -128..127 keep their value. In an unchecked context 300m / 1 gives
        /// 300, stored as 44.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                char nullValue1 = allowNull1 ? this._columns[1].NullValue.charValue : (char)0;
                sbyte resNullValue = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)((char)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// In an unchecked context the byte cast keeps the low 8 bits: 1000m / 2 gives 500, stored
        /// as 244.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                char nullValue1 = allowNull1 ? this._columns[1].NullValue.charValue : (char)0;
                byte resNullValue = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)((char)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The outer char cast keeps every quotient, because a char by char quotient lies in
        /// 0..65535.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                char nullValue1 = allowNull1 ? this._columns[1].NullValue.charValue : (char)0;
                char resNullValue = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)((char)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Integer division before widening: 7m divided by char 2 stores 3.0.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                char nullValue1 = allowNull1 ? this._columns[1].NullValue.charValue : (char)0;
                double resNullValue = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// Quotients in 0..65535 are exact in float, so only the integer truncation loses
        /// information.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                char nullValue1 = allowNull1 ? this._columns[1].NullValue.charValue : (char)0;
                float resNullValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)col1[i] / col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)col1[i] / col2[i];
            }
        }
        /// <summary>
        /// Truncates twice: 99.9m divided by char 10 becomes 99 / 10 = 9 and is stored as 9m.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                char nullValue1 = allowNull1 ? this._columns[1].NullValue.charValue : (char)0;
                decimal resNullValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)((char)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)((char)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Converts the decimal to the nearest double and divides in floating point, then (long)
        /// truncates toward zero: 7.9m / 2.0 = 3.95 stores 3, and -7.9m / 2.0 stores -3. A zero
        /// divisor gives infinity or NaN instead of an exception; C# leaves the long produced from
        /// those values unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                double nullValue1 = allowNull1 ? this._columns[1].NullValue.doubleValue : (double)0;
                long resNullValue = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // Equality on double treats 0.0 and -0.0 as equal, so a divisor marker of 0.0
                    // also matches -0.0.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (long)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (long)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Floating quotient truncated to int: 1000m / 0.3 is about 3333.33 and stores 3333.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                double nullValue1 = allowNull1 ? this._columns[1].NullValue.doubleValue : (double)0;
                int resNullValue = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    // The decimal marker test compares the original decimal, not its double
                    // conversion, so tiny differences lost by the conversion cannot hide a marker.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (int)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Floating quotient truncated to short: 10m / 4.0 = 2.5 stores 2. A quotient outside
        /// -32768..32767, such as 1000m / 0.01, gives a value C# leaves unspecified in an unchecked
        /// context.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                double nullValue1 = allowNull1 ? this._columns[1].NullValue.doubleValue : (double)0;
                short resNullValue = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (short)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (short)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncation is toward zero for negative results as well: -7.5m / 2.0 = -3.75 stores -3.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                double nullValue1 = allowNull1 ? this._columns[1].NullValue.doubleValue : (double)0;
                sbyte resNullValue = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Fractional quotients below 1 truncate to 0: 1m / 3.0 stores 0, while 510m / 2.0 stores
        /// 255.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                double nullValue1 = allowNull1 ? this._columns[1].NullValue.doubleValue : (double)0;
                byte resNullValue = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The truncated quotient becomes a code unit: 130m / 2.0 = 65.0 stores char 65.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                double nullValue1 = allowNull1 ? this._columns[1].NullValue.doubleValue : (double)0;
                char resNullValue = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The quotient keeps its fraction here: 1m / 3.0 stores about 0.3333. A zero divisor
        /// stores positive or negative infinity, or NaN for 0m / 0.0.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                double nullValue1 = allowNull1 ? this._columns[1].NullValue.doubleValue : (double)0;
                double resNullValue = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    // The outer double cast does not change the value; the quotient is already a
                    // double.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (double)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (double)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Divides in double, then rounds to float. An infinite or NaN double quotient stays
        /// infinite or NaN in float.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                double nullValue1 = allowNull1 ? this._columns[1].NullValue.doubleValue : (double)0;
                float resNullValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (float)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (float)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The double quotient is converted back to decimal, which throws OverflowException for
        /// NaN, infinity or values beyond decimal's range, so a zero divisor in a non-null row
        /// throws here.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                double nullValue1 = allowNull1 ? this._columns[1].NullValue.doubleValue : (double)0;
                decimal resNullValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)((double)col1[i] / col2[i]);
                }
            }
            else
            {
                // Plain loop: 1m / 8.0 = 0.125 stores 0.125m, and a zero divisor throws
                // OverflowException during the decimal conversion.
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)((double)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Converts the decimal to float, keeping about 7 significant digits, before dividing:
        /// 16777217m becomes 16777216f, so dividing by 1f stores 16777216. (long) then truncates
        /// toward zero.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                float nullValue1 = allowNull1 ? this._columns[1].NullValue.floatValue : (float)0;
                long resNullValue = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // The float marker is compared with exact float equality, so only the
                    // identical bit value (or the other zero sign for 0) marks the row null.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (long)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (long)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Float division then truncation: 10m / 4f = 2.5f stores 2.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                float nullValue1 = allowNull1 ? this._columns[1].NullValue.floatValue : (float)0;
                int resNullValue = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (int)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (int)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Truncation toward zero: -10m / 4f = -2.5f stores -2.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                float nullValue1 = allowNull1 ? this._columns[1].NullValue.floatValue : (float)0;
                short resNullValue = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (short)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (short)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// A float quotient outside -128..127, such as 1000m / 2f = 500, gives a value C# leaves
        /// unspecified in an unchecked context.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                float nullValue1 = allowNull1 ? this._columns[1].NullValue.floatValue : (float)0;
                sbyte resNullValue = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (sbyte)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// 255m / 1f stores 255, while 1m / 2f = 0.5f stores 0.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                float nullValue1 = allowNull1 ? this._columns[1].NullValue.floatValue : (float)0;
                byte resNullValue = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (byte)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The truncated float quotient becomes a code unit: 97m / 1f stores 97.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                float nullValue1 = allowNull1 ? this._columns[1].NullValue.floatValue : (float)0;
                char resNullValue = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (char)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (char)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The quotient is rounded to float before it is widened, so 1m / 3f stores float's nearest
        /// value to one third, not the double nearest to it.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                float nullValue1 = allowNull1 ? this._columns[1].NullValue.floatValue : (float)0;
                double resNullValue = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    // A null row stores the double marker of the result column, even though every
                    // other row is computed in float.
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (double)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (double)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// Quotient stays in float. A zero divisor stores positive or negative infinity, or NaN for
        /// 0m / 0f.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                float nullValue1 = allowNull1 ? this._columns[1].NullValue.floatValue : (float)0;
                float resNullValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (float)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = (float)((float)col1[i] / col2[i]);
            }
        }
        /// <summary>
        /// The float quotient is converted to decimal, which throws OverflowException for NaN,
        /// infinity or values beyond decimal's range, so a zero divisor in a non-null row throws
        /// here.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull0 = this._columns[0].AllowNull;
                bool allowNull1 = this._columns[1].AllowNull;
                decimal nullValue0 = allowNull0 ? this._columns[0].NullValue.decimalValue : (decimal)0;
                float nullValue1 = allowNull1 ? this._columns[1].NullValue.floatValue : (float)0;
                decimal resNullValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && nullValue0 == col1[i] || allowNull1 && nullValue1 == col2[i])
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)((float)col1[i] / col2[i]);
                }
            }
            else
            {
                // Plain loop: 3m / 4f = 0.75f stores 0.75m. Rows are not checked against markers,
                // so any zero divisor throws during the decimal conversion.
                for (int i = 0; i < count; i++)
                    res[i] = (decimal)((float)col1[i] / col2[i]);
            }
        }
    }
}
