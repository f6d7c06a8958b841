using System.Reflection;

using SmartAssembly.Attributes;
using System.Reflection.Emit;

namespace C1.DataEngine
{
    /// <summary>
    /// Element-wise division of a double column by a char, double, float or decimal column, with
    /// one overload per target element type. Every overload writes res[i] from col1[i] and col2[i]
    /// for i from 0 to count - 1. _columns[0] describes col1 and _columns[1] describes col2, while
    /// the marker locals are numbered from zero.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)] // SmartAssembly will not rename class and member names.
#if REPEATED_MEMBER
    [DoNotObfuscateType] // SmartAssembly will not rename class and member names.
#endif
    internal partial class DivBinary : BinaryOperation
    {
        /// <summary>
        /// Divides in double after widening the char, then truncates toward zero into a long. 7.0 /
        /// (char)2 = 3.5 is stored as 3, and -7.0 / (char)2 = -3.5 is stored as -3. A zero divisor
        /// does not throw; it yields Infinity or NaN before the cast, and the cast makes no range
        /// check.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, long[] res, int count)
        {
            
            // When _allowNull is false, no marker test is made, so cells holding a column's marker
            // value are divided like any other number.
            if (this._allowNull)
            {
                // Only the input flags decide which side is tested. The result column's flag is
                // not read, so the result marker is written whenever either input cell matches its
                // own marker.
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                // The zero fallbacks are placeholders only. Each marker comparison is guarded by
                // its flag through &&, so a zero cell in a column that does not allow null is
                // never treated as null.
                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                char   col1NullValue = col2AllowNull ? this._columns[1].NullValue.charValue   : (char)0;
                // Read once before the loop from the field that matches the target element type;
                // every null cell gets this same value.
                var resultNullValue = this._resultColumn.NullValue.longValue;

                // _cancelled is tested before every element, so on cancellation the cells from the
                // stop index up to count - 1 keep whatever res held before. A count of zero or
                // less writes nothing, and each array must hold at least count elements or
                // indexing throws.
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    // Markers are compared with ==, so a marker must equal itself to be found; a
                    // NaN marker never matches a NaN cell. The test runs before the division, so a
                    // null cell never reaches the division or the cast.
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        // A char divisor widens to its UTF-16 code, not to the digit it shows, so
                        // a cell holding '2' divides by 50 and 100.0 / '2' stores 2.
                        res[index] = (long)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                // Same arithmetic as the null-aware branch, without the marker tests.
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (long)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Same as the long overload but truncating into an int: 100.9 / (char)10 = 10.09 is stored
        /// as 10.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, int[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                char   col1NullValue = col2AllowNull ? this._columns[1].NullValue.charValue   : (char)0;
                var resultNullValue = this._resultColumn.NullValue.intValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (int)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (int)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into a short: 1000.0 / (char)3 = 333.33... is stored as 333. Quotients outside
        /// -32768..32767 are not range-checked.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, short[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                char   col1NullValue = col2AllowNull ? this._columns[1].NullValue.charValue   : (char)0;
                var resultNullValue = this._resultColumn.NullValue.shortValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (short)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (short)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into an sbyte, range -128..127: -250.0 / (char)2 = -125 is stored as -125.
        /// Larger magnitudes are not range-checked.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                char   col1NullValue = col2AllowNull ? this._columns[1].NullValue.charValue   : (char)0;
                var resultNullValue = this._resultColumn.NullValue.sbyteValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (sbyte)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (sbyte)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into a byte, range 0..255: 255.0 / (char)2 = 127.5 is stored as 127. A
        /// negative col1 gives a negative quotient, which has no byte value and is not
        /// range-checked.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, byte[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                char   col1NullValue = col2AllowNull ? this._columns[1].NullValue.charValue   : (char)0;
                var resultNullValue = this._resultColumn.NullValue.byteValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (byte)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (byte)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates the quotient to an unsigned 16-bit value and stores it as a char code unit:
        /// 130.0 / (char)2 = 65 is stored as 'A'.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, char[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                char   col1NullValue = col2AllowNull ? this._columns[1].NullValue.charValue   : (char)0;
                var resultNullValue = this._resultColumn.NullValue.charValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (char)(ushort)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (char)(ushort)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// The quotient is already a double, so the cast changes nothing. Division by a zero char
        /// stores positive or negative Infinity, or NaN for 0.0 / 0, as is.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, double[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                char   col1NullValue = col2AllowNull ? this._columns[1].NullValue.charValue   : (char)0;
                var resultNullValue = this._resultColumn.NullValue.doubleValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (double)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (double)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// The quotient is computed in double and rounded once to float: 1.0 / (char)3 is stored as
        /// 0.33333334f. Quotients beyond float range become Infinity.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, float[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                char   col1NullValue = col2AllowNull ? this._columns[1].NullValue.charValue   : (char)0;
                var resultNullValue = this._resultColumn.NullValue.floatValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (float)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (float)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// The double quotient is converted to decimal, and that conversion throws
        /// OverflowException for NaN, Infinity or magnitudes beyond decimal's range. A zero divisor
        /// in a non-null cell therefore ends the whole call and leaves the later cells unwritten.
        /// </summary>
        internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                char   col1NullValue = col2AllowNull ? this._columns[1].NullValue.charValue   : (char)0;
                var resultNullValue = this._resultColumn.NullValue.decimalValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    // Null cells are caught here, before the division, so a null cell never
                    // reaches the decimal conversion that can throw, whatever its marker value is.
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (decimal)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (decimal)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Both inputs are already double, so no widening occurs: 9.0 / 4.0 = 2.25 is stored as 2.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, long[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                // Both markers are doubles compared with ==, so a marker of -0.0 also matches 0.0
                // cells, and a marker of 0.0 also matches -0.0 cells.
                double col1NullValue = col2AllowNull ? this._columns[1].NullValue.doubleValue : 0.0;
                var resultNullValue = this._resultColumn.NullValue.longValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (long)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (long)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into an int: -9.0 / 4.0 = -2.25 is stored as -2, since truncation goes toward
        /// zero, not down.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, int[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                double col1NullValue = col2AllowNull ? this._columns[1].NullValue.doubleValue : 0.0;
                var resultNullValue = this._resultColumn.NullValue.intValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (int)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (int)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into a short: 1.5 / 0.5 = 3 is stored as 3. Quotients outside -32768..32767
        /// are not range-checked.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, short[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                double col1NullValue = col2AllowNull ? this._columns[1].NullValue.doubleValue : 0.0;
                var resultNullValue = this._resultColumn.NullValue.shortValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (short)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (short)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into an sbyte: 127.9 / 1.0 is stored as 127.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                double col1NullValue = col2AllowNull ? this._columns[1].NullValue.doubleValue : 0.0;
                var resultNullValue = this._resultColumn.NullValue.sbyteValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (sbyte)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (sbyte)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into a byte, so every quotient strictly between -1 and 1 becomes 0: 0.99 / 1.0
        /// is stored as 0.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, byte[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                double col1NullValue = col2AllowNull ? this._columns[1].NullValue.doubleValue : 0.0;
                var resultNullValue = this._resultColumn.NullValue.byteValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (byte)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (byte)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates through ushort into a char: 97.5 / 1.0 is stored as 'a', code 97.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, char[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                double col1NullValue = col2AllowNull ? this._columns[1].NullValue.doubleValue : 0.0;
                var resultNullValue = this._resultColumn.NullValue.charValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (char)(ushort)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (char)(ushort)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// No conversion at all; division by 0.0 stores Infinity or NaN unchanged.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, double[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                double col1NullValue = col2AllowNull ? this._columns[1].NullValue.doubleValue : 0.0;
                var resultNullValue = this._resultColumn.NullValue.doubleValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (double)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (double)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Rounded once to float, so quotients that differ only past float precision become equal:
        /// 1.0 / 3.0 is stored as 0.33333334f.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, float[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                double col1NullValue = col2AllowNull ? this._columns[1].NullValue.doubleValue : 0.0;
                var resultNullValue = this._resultColumn.NullValue.floatValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (float)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (float)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Converts the double quotient to decimal. NaN, Infinity or a magnitude beyond decimal's
        /// range throws OverflowException and stops the loop.
        /// </summary>
        internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                double col1NullValue = col2AllowNull ? this._columns[1].NullValue.doubleValue : 0.0;
                var resultNullValue = this._resultColumn.NullValue.decimalValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (decimal)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (decimal)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// The float divisor widens exactly to double, so its own rounding carries into the
        /// quotient. For example, 1.0 / 0.1f divides by 0.100000001490116..., gives 9.99999985...,
        /// and is stored as 9, not 10.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, long[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                // The float marker is compared with float cells, so the test sees the stored float
                // exactly, before any widening.
                float  col1NullValue = col2AllowNull ? this._columns[1].NullValue.floatValue  : (float)0.0;
                var resultNullValue = this._resultColumn.NullValue.longValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (long)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (long)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into an int. The float divisor's rounding can move a quotient just below a
        /// whole number, as 1.0 / 0.1f gives 9 here.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, int[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                float  col1NullValue = col2AllowNull ? this._columns[1].NullValue.floatValue  : (float)0.0;
                var resultNullValue = this._resultColumn.NullValue.intValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (int)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (int)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into a short: 10.0 / 0.5f = 20 is stored as 20. 0.5f is exact in float, so no
        /// rounding carries over.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, short[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                float  col1NullValue = col2AllowNull ? this._columns[1].NullValue.floatValue  : (float)0.0;
                var resultNullValue = this._resultColumn.NullValue.shortValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (short)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (short)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into an sbyte: 5.0 / 2.5f = 2 is stored as 2.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                float  col1NullValue = col2AllowNull ? this._columns[1].NullValue.floatValue  : (float)0.0;
                var resultNullValue = this._resultColumn.NullValue.sbyteValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (sbyte)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (sbyte)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into a byte: 3.0 / 0.25f = 12 is stored as 12.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, byte[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                float  col1NullValue = col2AllowNull ? this._columns[1].NullValue.floatValue  : (float)0.0;
                var resultNullValue = this._resultColumn.NullValue.byteValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (byte)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (byte)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates through ushort into a char: 48.0 / 1.0f = 48 is stored as '0'.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, char[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                float  col1NullValue = col2AllowNull ? this._columns[1].NullValue.floatValue  : (float)0.0;
                var resultNullValue = this._resultColumn.NullValue.charValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (char)(ushort)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (char)(ushort)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Keeps the full double quotient, including the float divisor's rounding: 1.0 / 0.1f is
        /// stored as about 9.99999985, not 10.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, double[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                float  col1NullValue = col2AllowNull ? this._columns[1].NullValue.floatValue  : (float)0.0;
                var resultNullValue = this._resultColumn.NullValue.doubleValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (double)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (double)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// The double quotient is rounded to float once, which can undo the divisor's rounding. 1.0
        /// / 0.1f, about 9.99999985, rounds to 10f here, while the long and int overloads truncate
        /// the same quotient to 9.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, float[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                float  col1NullValue = col2AllowNull ? this._columns[1].NullValue.floatValue  : (float)0.0;
                var resultNullValue = this._resultColumn.NullValue.floatValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (float)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (float)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// Decimal conversion of the double quotient. NaN, Infinity or a magnitude beyond decimal's
        /// range throws OverflowException and leaves the later cells unwritten.
        /// </summary>
        internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                float  col1NullValue = col2AllowNull ? this._columns[1].NullValue.floatValue  : (float)0.0;
                var resultNullValue = this._resultColumn.NullValue.decimalValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (decimal)(col1[index] / col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (decimal)(col1[index] / col2[index]);
                }
            }
        }

        /// <summary>
        /// C# defines no division operator between double and decimal, so each divisor is converted
        /// to double first. Digits beyond double precision are lost before dividing. For example,
        /// 10.0 / 2.5m = 4 is stored as 4.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                // The marker stays a decimal and is compared with the decimal cells before any
                // conversion, so the null test is exact even for cell values that double cannot
                // represent.
                decimal col1NullValue = col2AllowNull ? this._columns[1].NullValue.decimalValue : 0m;
                var resultNullValue = this._resultColumn.NullValue.longValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (long)(col1[index] / (double)col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (long)(col1[index] / (double)col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into an int after converting the divisor to double: 7.0 / 0.5m = 14 is stored
        /// as 14.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                decimal col1NullValue = col2AllowNull ? this._columns[1].NullValue.decimalValue : 0m;
                var resultNullValue = this._resultColumn.NullValue.intValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (int)(col1[index] / (double)col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (int)(col1[index] / (double)col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into a short: 100.0 / 3m = 33.33... is stored as 33.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                decimal col1NullValue = col2AllowNull ? this._columns[1].NullValue.decimalValue : 0m;
                var resultNullValue = this._resultColumn.NullValue.shortValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (short)(col1[index] / (double)col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (short)(col1[index] / (double)col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into an sbyte: -1.0 / 0.5m = -2 is stored as -2.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                decimal col1NullValue = col2AllowNull ? this._columns[1].NullValue.decimalValue : 0m;
                var resultNullValue = this._resultColumn.NullValue.sbyteValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (sbyte)(col1[index] / (double)col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (sbyte)(col1[index] / (double)col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates into a byte: 6.0 / 1.5m = 4 is stored as 4. Negative quotients are not
        /// range-checked.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, byte[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                decimal col1NullValue = col2AllowNull ? this._columns[1].NullValue.decimalValue : 0m;
                var resultNullValue = this._resultColumn.NullValue.byteValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (byte)(col1[index] / (double)col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (byte)(col1[index] / (double)col2[index]);
                }
            }
        }

        /// <summary>
        /// Truncates through ushort into a char: 131.0 / 2m = 65.5 is stored as 'A'.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, char[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                decimal col1NullValue = col2AllowNull ? this._columns[1].NullValue.decimalValue : 0m;
                var resultNullValue = this._resultColumn.NullValue.charValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (char)(ushort)(col1[index] / (double)col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (char)(ushort)(col1[index] / (double)col2[index]);
                }
            }
        }

        /// <summary>
        /// The result keeps the double quotient. A zero decimal divisor converts to 0.0 and yields
        /// Infinity or NaN.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, double[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                decimal col1NullValue = col2AllowNull ? this._columns[1].NullValue.decimalValue : 0m;
                var resultNullValue = this._resultColumn.NullValue.doubleValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (double)(col1[index] / (double)col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (double)(col1[index] / (double)col2[index]);
                }
            }
        }

        /// <summary>
        /// The double quotient is rounded to float: 2.0 / 3m gives 0.666... and is stored as
        /// 0.6666667f.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, float[] res, int count)
        {
            
            if (this._allowNull)
            {
                var col1AllowNull = this._columns[0].AllowNull;
                var col2AllowNull = this._columns[1].AllowNull;

                double col0NullValue    = col1AllowNull ? this._columns[0].NullValue.doubleValue : 0.0;
                decimal col1NullValue = col2AllowNull ? this._columns[1].NullValue.decimalValue : 0m;
                var resultNullValue = this._resultColumn.NullValue.floatValue;

                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    if ((col1AllowNull && col0NullValue == col1[index]) ||
                        (col2AllowNull && col1NullValue == col2[index]))
                    {
                        res[index] = resultNullValue;
                    }
                    else
                    {
                        res[index] = (float)(col1[index] / (double)col2[index]);
                    }
                }
            }
            else
            {
                for (int index = 0; index < count && !(this._cancelled); index++)
                {
                    res[index] = (float)(col1[index] / (double)col2[index]);
                }
            }
        }

    }   
}
