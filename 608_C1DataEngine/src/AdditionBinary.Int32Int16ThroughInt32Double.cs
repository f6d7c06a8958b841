using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Implements addition operation (+). Represents: C1BinaryOperand x + C1BinaryOperand y 
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
    internal partial class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="short"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
        {
            // Null markers are honoured only when _allowNull is set. Otherwise every row is added
            // as data, including rows that hold a column's marker value.
            if (_allowNull)
            {
                // These flags are read once per call. A column whose AllowNull is false never has
                // its values matched against a marker.
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                // The 0 placeholders are never compared. The isNullable test short-circuits first,
                // so a genuine 0 in a column that does not allow null is not mistaken for null.
                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                short nullValueCol2 = isNullable2 ? _columns[1].NullValue.shortValue : (short)0;
                // The result column's marker is copied unchanged into every null row.
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                // Only the first count entries are touched, and count 0 leaves res unchanged. If
                // count exceeds any array's length, IndexOutOfRangeException is thrown partway
                // through, after the earlier entries have been written.
                for (int i = 0; i < count; ++i)
                {
                    // The flag is checked before each element. On cancellation the method returns
                    // without error, and res from index i up to count keeps its previous contents,
                    // so the result may be only partly filled.
                    if (_cancelled)
                        return;
                    // Either operand at its marker makes the row null, whatever the other operand
                    // holds. This test must come before the addition, or marker values would be
                    // summed as ordinary numbers.
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                // The same per-element cancellation rule applies as in the null-aware loop.
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // int + short is added in int and then converted exactly to decimal: 100 +
                    // (-7) stores 93m.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="sbyte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
        {
            // Both operands are promoted to int and added there. Only the int sum is widened to
            // long, so in an unchecked context 2147483647 + 1 wraps to -2147483648 before
            // widening.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValueCol2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="sbyte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
        {
            // Both operands are promoted to int. In an unchecked context a sum past int's range
            // wraps around.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValueCol2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 2147483600 + 100 = 2147483700 fits; 2147483647 + 1 stores -2147483648.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="sbyte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
        {
            // The int sum keeps only its low 16 bits.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValueCol2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 40000 + 10 = 40010 stores 40010 - 65536 = -25526.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="sbyte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            // The int sum keeps only its low 8 bits, read as signed.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValueCol2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 120 + 10 = 130 stores 130 - 256 = -126.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="sbyte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
        {
            // The int sum keeps only its low 8 bits, so negative sums come back as large bytes.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValueCol2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 5 + (-6) = -1 stores 255, and 250 + 10 = 260 stores 4.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="sbyte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
        {
            // The int sum keeps its low 16 bits, taken as a UTF-16 code unit.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValueCol2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="sbyte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
        {
            // Every int sum converts to double exactly.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValueCol2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 7 + (-3) stores 4.0.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="sbyte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
        {
            // The int sum converts to float, which holds integers exactly only up to 2^24 in
            // magnitude.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValueCol2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 16777217 + 0 is stored as 16777216f.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="sbyte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
        {
            // The addition happens in int. Only the int result is converted to decimal, and that
            // conversion is exact.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                sbyte nullValueCol2 = isNullable2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 100 + (-7) stores 93m.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="byte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, byte[] col2, long[] res, int count)
        {
            // The byte is promoted to int and summed in int, then widened to long. In an unchecked
            // context an int overflow wraps before widening.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                byte nullValueCol2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 10 + 255 stores 265L.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="byte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, byte[] col2, int[] res, int count)
        {
            // In an unchecked context a sum past int's range wraps around.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                byte nullValueCol2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 2147483600 + 200 = 2147483800 wraps to 2147483800 - 4294967296 =
                    // -2147483496.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="byte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, byte[] col2, short[] res, int count)
        {
            // The int sum keeps only its low 16 bits.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                byte nullValueCol2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 32767 + 1 = 32768 stores -32768.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="byte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
        {
            // The int sum keeps its low 8 bits, read as signed.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                byte nullValueCol2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 100 + 200 = 300 stores 300 - 256 = 44, and 0 + 200 stores 200 - 256 = -56.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="byte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
        {
            // The int sum keeps its low 8 bits, read as unsigned.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                byte nullValueCol2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 200 + 100 = 300 stores 44, and -10 + 5 = -5 stores 251.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="byte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, byte[] col2, char[] res, int count)
        {
            // The int sum keeps its low 16 bits, taken as a UTF-16 code unit.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                byte nullValueCol2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 48 + 9 = 57 stores '9'.
                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="byte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, byte[] col2, double[] res, int count)
        {
            // Every int sum converts to double exactly.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                byte nullValueCol2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 1 + 255 stores 256.0.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="byte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, byte[] col2, float[] res, int count)
        {
            // Sums beyond 2^24 in magnitude are rounded to the nearest float.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                byte nullValueCol2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 16777215 + 2 = 16777217 is stored as 16777216f.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="byte"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
        {
            // The sum is formed in int and then converted exactly to decimal.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                byte nullValueCol2 = isNullable2 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // -5 + 255 stores 250m.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="char"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, char[] col2, long[] res, int count)
        {
            // The char enters the sum as its UTF-16 code unit value, 0..65535, after promotion to
            // int. The sum is formed in int and then widened to long.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                char nullValueCol2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 10 + 'A' (65) stores 75L.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="char"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, char[] col2, int[] res, int count)
        {
            // The char counts as its code unit value. In an unchecked context an int overflow
            // wraps around.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                char nullValueCol2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // -65 + 'A' stores 0.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="char"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, char[] col2, short[] res, int count)
        {
            // The int sum keeps only its low 16 bits.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                char nullValueCol2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="char"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
        {
            // The int sum keeps its low 8 bits, read as signed.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                char nullValueCol2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 60 + 'A' = 125 stores 125, and 70 + 'A' = 135 stores -121.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="char"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            // The int sum keeps its low 8 bits, read as unsigned.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                char nullValueCol2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 200 + 'A' = 265 stores 9.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="char"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            // The int operand shifts the code unit. Only the low 16 bits are kept, so the result
            // wraps around the code unit range.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                char nullValueCol2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    res[i] = (char)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="char"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            // Every int sum converts to double exactly.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                char nullValueCol2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 100 + 'a' (97) stores 197.0.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="char"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            // Sums beyond 2^24 in magnitude are rounded to the nearest float.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                char nullValueCol2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 16777152 + 'A' = 16777217 is stored as 16777216f.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="char"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            // The sum is formed in int and then converted exactly to decimal.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                char nullValueCol2 = isNullable2 ? _columns[1].NullValue.charValue : (char)0;
                decimal nullResult = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = col1[i] + col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // -1 + 'A' stores 64m.
                    res[i] = col1[i] + col2[i];
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="double"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            // The sum is formed in double and then converted to long. In an unchecked context the
            // fraction is dropped toward zero, and a sum outside long's range, or NaN, gives an
            // unspecified value instead of an exception.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                // The second operand's marker is matched by exact double equality, so a value that
                // differs from it only by rounding is treated as data. A NaN marker never compares
                // equal to anything, NaN included, so rows holding NaN are added rather than
                // replaced by the result marker.
                double nullValueCol2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                long nullResult = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // Truncation goes toward zero, not down: 3 + 0.9 = 3.9 stores 3, and -3 + 0.5
                    // = -2.5 stores -2.
                    res[i] = (long)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="double"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            // The double sum is converted to int with the fraction dropped toward zero. In an
            // unchecked context, sums outside int's range or NaN give an unspecified int.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                double nullValueCol2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                int nullResult = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 7 + 2.6 = 9.6 stores 9, and 7 + (-9.6) = -2.6 stores -2.
                    res[i] = (int)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="double"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            // The double sum converts straight to short, not through int. Any sum outside short's
            // range therefore gives an unspecified value, unlike an int being cast to short, which
            // keeps its low 16 bits.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                double nullValueCol2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                short nullResult = _resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 1 + 2.99 = 3.99 stores 3.
                    res[i] = (short)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="double"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
        {
            // This is a direct double-to-sbyte conversion. The fraction is dropped toward zero,
            // and sums outside -128..127 give an unspecified value.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                double nullValueCol2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                sbyte nullResult = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 100 + 20.5 = 120.5 stores 120.
                    res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="double"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            // This is a direct double-to-byte conversion. The fraction is dropped toward zero, and
            // sums outside 0..255, negative ones included, give an unspecified value.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                double nullValueCol2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                byte nullResult = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 200 + 0.75 = 200.75 stores 200.
                    res[i] = (byte)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="double"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            // The sum passes through ushort before becoming a char, so the stored code unit is the
            // sum truncated toward zero. Sums outside 0..65535 give an unspecified value.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                double nullValueCol2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                char nullResult = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 64 + 1.5 = 65.5 becomes ushort 65, the code unit for 'A'.
                    res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="double"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            // The int operand converts to double exactly, so the only rounding is in the addition
            // itself. The explicit cast does not change the value.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                double nullValueCol2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                double nullResult = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 2 + 0.25 stores 2.25.
                    res[i] = (double)(col1[i] + col2[i]);
                }
            }
        }

        /// <summary>
        /// Invokes if column1 type is <see cref="int"/> and column2 type is <see cref="double"/>.
        /// </summary>
        /// <param name="col1">Values of first column.</param>
        /// <param name="col2">Values of second column.</param>
        /// <param name="res">Binary operation result information.</param>
        /// <param name="count">The count of processed values.</param>
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            // The sum is rounded once in double and again to the nearest float, so the float
            // result can differ from the double one.
            if (_allowNull)
            {
                bool isNullable1 = _columns[0].AllowNull;
                bool isNullable2 = _columns[1].AllowNull;

                int nullValueCol1 = isNullable1 ? _columns[0].NullValue.intValue : 0;
                double nullValueCol2 = isNullable2 ? _columns[1].NullValue.doubleValue : 0;
                float nullResult = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;
                    if ((isNullable1 && nullValueCol1 == col1[i]) ||
                        (isNullable2 && nullValueCol2 == col2[i]))
                        res[i] = nullResult;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_cancelled)
                        return;

                    // 16777216 + 1.0 = 16777217 in double becomes 16777216f, because float cannot
                    // hold that odd value.
                    res[i] = (float)(col1[i] + col2[i]);
                }
            }
        }
    }
}
