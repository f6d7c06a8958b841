/*
 * Computes the element-wise remainder col1[i] % col2[i] of a char dividend column against short,
 * sbyte, byte, char or double divisor columns, and stores each result in an array of the requested
 * numeric type. Each Op override handles one divisor and result type pair, and all of them share
 * one shape. When _allowNull is set, the override reads the null markers of _columns[0],
 * _columns[1] and _resultColumn once, then writes the result marker wherever either operand equals
 * its column's marker. Otherwise it runs a plain loop with no checks. Only the first count
 * elements are read, and res is filled in place.
 */
namespace C1.DataEngine
{
    using SmartAssembly.Attributes;
    using System.Reflection;

    [DoNotObfuscateType, Obfuscation(ApplyToMembers=true, Exclude=true)]
    internal class ModBinary : BinaryOperation
    {
        /// <summary>
        /// Both operands are promoted to int before the %. Because a char dividend is never
        /// negative, the remainder lies between 0 and |col2[i]| - 1. With a short divisor that is
        /// at most 32767, so the cast to short never changes the value. Example: 65 % -7 gives 2,
        /// because the sign of % follows the dividend.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            // _allowNull chooses between the checked loop and the fast loop. When it is false, no
            // element is compared with any marker, so marker values stored in the inputs are
            // divided like ordinary data.
            if (this._allowNull)
            {
                // The flags and markers are read once, before the loop, rather than per element. A
                // column that disallows nulls gets a zero placeholder marker that is never
                // compared, because the && in the loop test checks the flag first.
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                short shortValue = allowNull2 ? this._columns[1].NullValue.shortValue : ((short) 0);
                // The result column's own marker is what gets written for a null row, so null
                // propagates through the remainder instead of producing a number.
                short resultNull = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    // A row whose divisor equals the marker of _columns[1] is diverted before the
                    // %. If that marker is zero, zero divisors become null instead of throwing. A
                    // zero divisor that is not the marker throws DivideByZeroException from the
                    // integer remainder.
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (shortValue == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (short) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                // In the fast path every one of the first count positions of res is overwritten. A
                // zero in col2 throws part-way through, and positions before it have already been
                // written.
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The remainder is the same as in the short overload, but the 0..32767 result is narrowed
        /// to sbyte. In an unchecked context this keeps only the low eight bits, so 200 % 300 = 200
        /// is stored as -56. Results up to 127 pass through unchanged.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                short shortValue = allowNull2 ? this._columns[1].NullValue.shortValue : ((short) 0);
                sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    // Either operand matching its marker is enough. The left test short-circuits,
                    // so col2[i] is not examined when col1[i] is already null.
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (shortValue == col2[i])))
                    {
                        res[i] = sbyteValue;
                    }
                    else
                    {
                        // The cast applies to the int result of %, not to the operands, so the
                        // division runs at full int width before narrowing.
                        res[i] = (sbyte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The int remainder is narrowed to byte by keeping its low eight bits, so 300 % 1000 = 300
        /// is stored as 44. With a char dividend the remainder is never negative, so nothing wraps
        /// below zero.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                short shortValue = allowNull2 ? this._columns[1].NullValue.shortValue : ((short) 0);
                byte byteValue = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (shortValue == col2[i])))
                    {
                        // byteValue is the result marker here, not an operand marker; it is only
                        // copied into res and never compared.
                        res[i] = byteValue;
                    }
                    else
                    {
                        res[i] = (byte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// A char dividend modulo a short divisor yields 0..32767, which fits char exactly, so no
        /// value is lost. A char of code 100 modulo 30 stores the char of code 10.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                short shortValue = allowNull2 ? this._columns[1].NullValue.shortValue : ((short) 0);
                char resultNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (shortValue == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    // col1, col2 and res must each hold at least count elements; otherwise
                    // indexing throws IndexOutOfRangeException once j passes the shortest length.
                    // A count of zero or less writes nothing.
                    res[j] = (char) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The int remainder converts implicitly to double, exactly for every value in range. The
        /// result is still an integral remainder, so 65 % 7 stores 2.0, never a fractional value.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                short shortValue = allowNull2 ? this._columns[1].NullValue.shortValue : ((short) 0);
                // doubleValue holds the result column's marker. It is written for null rows and
                // plays no part in the comparisons.
                double doubleValue = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (shortValue == col2[i])))
                    {
                        res[i] = doubleValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The int remainder converts implicitly to float. It never exceeds 32767, which is well
        /// inside the range float holds exactly, so no rounding occurs.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                short shortValue = allowNull2 ? this._columns[1].NullValue.shortValue : ((short) 0);
                float floatValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (shortValue == col2[i])))
                    {
                        res[i] = floatValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The explicit decimal conversion of the int remainder is exact. As in the other
        /// integer-divisor overloads, a zero col2 value throws before any conversion happens.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                short shortValue = allowNull2 ? this._columns[1].NullValue.shortValue : ((short) 0);
                decimal decimalValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (shortValue == col2[i])))
                    {
                        // Null rows receive the decimal marker as is, with no arithmetic, so a
                        // null divisor of zero never reaches the % below.
                        res[i] = decimalValue;
                    }
                    else
                    {
                        res[i] = (decimal) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (decimal) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// With an sbyte divisor in -128..127, the remainder of a non-negative char always lies in
        /// 0..127. Every result type in this group, sbyte included, therefore holds it exactly.
        /// Here the int result widens implicitly to long. Example: 1000 % -128 gives 104.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                // The divisor marker is read from _columns[1] as an sbyte to match col2's element
                // type. The zero fallback matters only for definite assignment, because allowNull2
                // guards every use.
                sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte) 0);
                long longValue = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // Both sides of each == are promoted to int, so a char marker and an sbyte
                    // marker are compared by numeric value.
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (sbyteValue == col2[i])))
                    {
                        res[i] = longValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The int remainder needs no conversion. With a divisor of 1 or -1 every result is 0, and
        /// with -128 the result is col1[i] modulo 128; for example, 300 gives 44.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte) 0);
                int intValue = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (sbyteValue == col2[i])))
                    {
                        res[i] = intValue;
                    }
                    else
                    {
                        // A zero col2 element throws DivideByZeroException here unless the row was
                        // already diverted to the result marker.
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The cast to short is needed because % on promoted operands yields int, which does not
        /// convert implicitly to short. Since the remainder never exceeds 127, the cast preserves
        /// the value.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte) 0);
                short shortValue = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (sbyteValue == col2[i])))
                    {
                        res[i] = shortValue;
                    }
                    else
                    {
                        // For example, 122 % 50 gives 22, and a divisor of -50 gives 22 as well,
                        // because only the dividend's sign carries into the result.
                        res[i] = (short) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// Even the narrowest result type works here. Values 0..127 fit sbyte, so the cast never
        /// wraps; 255 % 100 stores 55.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte) 0);
                // resultNull comes from the result column and can differ from both operand
                // markers. An input that equals its own column's marker maps to this value, not to
                // its own marker.
                sbyte resultNull = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (sbyteValue == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (sbyte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The 0..127 remainder fits byte unchanged. Negative divisors do not make results
        /// negative, because the sign of % follows the char dividend: 130 % -3 is 1.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte) 0);
                byte byteValue = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (sbyteValue == col2[i])))
                    {
                        res[i] = byteValue;
                    }
                    else
                    {
                        res[i] = (byte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// Converting the small remainder back to char yields the char with that numeric code, not
        /// a digit character: 57 % 10 stores code 7.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte) 0);
                char resultNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (sbyteValue == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (char) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The remainder is computed in int and only then widened to double, so a char and sbyte
        /// pair never produces a fractional result.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte) 0);
                double doubleValue = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (sbyteValue == col2[i])))
                    {
                        res[i] = doubleValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The int result widens to float implicitly and exactly, because every possible remainder
        /// is at most 127.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte) 0);
                float floatValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (sbyteValue == col2[i])))
                    {
                        res[i] = floatValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The decimal conversion is exact for the 0..127 range, so the stored value equals the
        /// integer remainder.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                sbyte sbyteValue = allowNull2 ? this._columns[1].NullValue.sbyteValue : ((sbyte) 0);
                decimal decimalValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (sbyteValue == col2[i])))
                    {
                        res[i] = decimalValue;
                    }
                    else
                    {
                        res[i] = (decimal) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (decimal) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// A byte divisor lies in 0..255, so the remainder lies in 0..254 and is never negative;
        /// the int result widens to long. A zero byte divisor throws DivideByZeroException unless
        /// the row is taken as null first.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                // A byte marker of zero makes every zero divisor a null row, which is the only way
                // this loop avoids dividing by zero.
                byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte) 0);
                long longValue = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (byteValue == col2[i])))
                    {
                        res[i] = longValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The int remainder is stored as is. Example: 1000 % 255 gives 235.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte) 0);
                int intValue = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (byteValue == col2[i])))
                    {
                        res[i] = intValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The 0..254 remainder fits short exactly. The cast exists only because the promoted %
        /// yields int.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte) 0);
                short shortValue = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (byteValue == col2[i])))
                    {
                        res[i] = shortValue;
                    }
                    else
                    {
                        res[i] = (short) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// Remainders from 128 to 254 do not fit sbyte. The unchecked cast keeps the low eight
        /// bits, so 200 % 250 = 200 becomes -56, while results up to 127 are unchanged.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte) 0);
                sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (byteValue == col2[i])))
                    {
                        res[i] = sbyteValue;
                    }
                    else
                    {
                        // Example: 1000 % 255 = 235, which is stored as -21 after narrowing.
                        res[i] = (sbyte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// Byte covers every possible remainder here, so the cast never changes the value: 1000 %
        /// 255 stores 235.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte) 0);
                byte resultNull = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (byteValue == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (byte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The 0..254 remainder becomes the char with that code. The cast back to char is required
        /// because the % produced an int.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte) 0);
                char resultNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (byteValue == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (char) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The remainder is an exact integer widened to double. A zero divisor still throws,
        /// because the % is integer arithmetic before the widening.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte) 0);
                double doubleValue = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (byteValue == col2[i])))
                    {
                        res[i] = doubleValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// Every value 0..254 is exact in float.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte) 0);
                float floatValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (byteValue == col2[i])))
                    {
                        res[i] = floatValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The decimal conversion of the 0..254 remainder is exact.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                byte byteValue = allowNull2 ? this._columns[1].NullValue.byteValue : ((byte) 0);
                decimal decimalValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (byteValue == col2[i])))
                    {
                        res[i] = decimalValue;
                    }
                    else
                    {
                        res[i] = (decimal) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (decimal) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// Both operands are chars, so the divisor can reach 65535 and the remainder 0..65534. Int
        /// and long hold it exactly. Example: 50000 % 30000 gives 20000.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                // Each char column has its own marker, and the two are compared separately, so
                // col1 and col2 may use different markers.
                char charValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                long longValue = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (charValue2 == col2[i])))
                    {
                        res[i] = longValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// No conversion is needed, since the promoted % already yields int and the 0..65534 range
        /// fits. A zero char divisor throws DivideByZeroException.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                char charValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                int intValue = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (charValue2 == col2[i])))
                    {
                        res[i] = intValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// Remainders above 32767 wrap when cast to short in an unchecked context, so 40000 % 50000
        /// = 40000 is stored as -25536. Smaller results are unchanged.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                char charValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                short shortValue = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (charValue2 == col2[i])))
                    {
                        res[i] = shortValue;
                    }
                    else
                    {
                        res[i] = (short) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// Only the low eight bits survive the cast to sbyte: 300 % 1000 = 300 is stored as 44, and
        /// 200 is stored as -56.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                char charValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (charValue2 == col2[i])))
                    {
                        res[i] = sbyteValue;
                    }
                    else
                    {
                        res[i] = (sbyte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The cast to byte keeps the low eight bits, so any remainder above 255 is reduced modulo
        /// 256; 50000 % 60000 stores 80.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                char charValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                byte byteValue = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (charValue2 == col2[i])))
                    {
                        res[i] = byteValue;
                    }
                    else
                    {
                        res[i] = (byte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// char % char yields int, so the cast back to char is required even though the 0..65534
        /// remainder always fits.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                char charValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                char resultNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (charValue2 == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (char) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The integral remainder widens to double exactly.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                char charValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                double doubleValue = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (charValue2 == col2[i])))
                    {
                        res[i] = doubleValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// Every remainder is below 65535, far inside float's exact integer range, so the widening
        /// loses nothing.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                char charValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                float floatValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (charValue2 == col2[i])))
                    {
                        res[i] = floatValue;
                    }
                    else
                    {
                        res[i] = col1[i] % col2[i];
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = col1[j] % col2[j];
                }
            }
        }

        /// <summary>
        /// The decimal conversion of the int remainder is exact.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                char charValue2 = allowNull2 ? this._columns[1].NullValue.charValue : '\0';
                decimal decimalValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (charValue2 == col2[i])))
                    {
                        res[i] = decimalValue;
                    }
                    else
                    {
                        res[i] = (decimal) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (decimal) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// Here col1[i] is converted to double, and % is the floating remainder. It truncates the
        /// quotient toward zero and keeps the dividend's sign: 65 % 8.5 = 5.5, and the cast to long
        /// drops the fraction to give 5. A zero divisor yields NaN instead of throwing.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, long[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                // The divisor marker is a double matched with exact ==. A zero marker matches both
                // 0.0 and -0.0, and NaN matches nothing.
                double doubleValue = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                long longValue = this._resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // A divisor marker of 0.0 diverts zero divisors to the result marker before %
                    // can produce NaN.
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (doubleValue == col2[i])))
                    {
                        res[i] = longValue;
                    }
                    else
                    {
                        // Converting a NaN remainder to long in an unchecked context gives an
                        // unspecified value rather than an exception.
                        res[i] = (long) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (long) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The integral part of the floating remainder is kept: 71 % 2.5 = 1.0 gives 1. The
        /// remainder never exceeds the dividend, at most 65535, so it fits int. An infinite divisor
        /// returns the dividend, so 65 % infinity gives 65.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, int[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                double doubleValue = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                int intValue = this._resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (doubleValue == col2[i])))
                    {
                        res[i] = intValue;
                    }
                    else
                    {
                        res[i] = (int) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (int) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The fraction is truncated toward zero before narrowing. Only remainders up to 32767 are
        /// represented exactly; 40000 % 50000.5 = 40000 lies outside short's range.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, short[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                double doubleValue = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                short shortValue = this._resultColumn.NullValue.shortValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (doubleValue == col2[i])))
                    {
                        res[i] = shortValue;
                    }
                    else
                    {
                        res[i] = (short) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (short) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// Fractions are truncated first, so 65 % 8.5 = 5.5 stores 5. Only remainders up to 127 are
        /// represented exactly.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                double doubleValue = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                sbyte sbyteValue = this._resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (doubleValue == col2[i])))
                    {
                        res[i] = sbyteValue;
                    }
                    else
                    {
                        res[i] = (sbyte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (sbyte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// Byte holds remainders of 0..255 after truncation: 300 % 256.5 = 43.5 stores 43.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, byte[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                double doubleValue = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                byte byteValue = this._resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (doubleValue == col2[i])))
                    {
                        res[i] = byteValue;
                    }
                    else
                    {
                        res[i] = (byte) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (byte) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The double remainder is converted to ushort first and then to char, the same width,
        /// which covers 0..65535 and so any remainder of a char dividend. For example, 65 % 8.5 =
        /// 5.5 gives code 5.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, char[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                double doubleValue = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                char resultNull = this._resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (doubleValue == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (char) ((ushort) (col1[i] % col2[i]));
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (char) ((ushort) (col1[j] % col2[j]));
                }
            }
        }

        /// <summary>
        /// The (double) cast changes nothing, since char % double is already double. The stored
        /// value keeps its fraction, so 65 % 8.5 stores 5.5, and a zero divisor stores NaN.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, double[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                double doubleValue = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                // Here doubleValue is the divisor marker and resultNull the result marker. Both
                // are double, so the names are what keeps the comparison and the written value
                // apart.
                double resultNull = this._resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (doubleValue == col2[i])))
                    {
                        res[i] = resultNull;
                    }
                    else
                    {
                        res[i] = (double) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (double) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The double remainder is rounded to the nearest float. Halves such as 5.5 survive
        /// exactly, while fractions that float cannot represent change slightly.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, float[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                double doubleValue = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                float floatValue = this._resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (doubleValue == col2[i])))
                    {
                        res[i] = floatValue;
                    }
                    else
                    {
                        res[i] = (float) (col1[i] % col2[i]);
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (float) (col1[j] % col2[j]);
                }
            }
        }

        /// <summary>
        /// The inner (double) cast changes nothing. The conversion from double to decimal throws
        /// OverflowException for NaN, so a zero divisor not caught as null makes this overload
        /// throw even though the % itself does not.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
        {
            if (this._allowNull)
            {
                bool allowNull = this._columns[0].AllowNull;
                bool allowNull2 = this._columns[1].AllowNull;
                char charValue = allowNull ? this._columns[0].NullValue.charValue : '\0';
                double doubleValue = allowNull2 ? this._columns[1].NullValue.doubleValue : 0.0;
                decimal decimalValue = this._resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if ((allowNull && (charValue == col1[i])) || (allowNull2 && (doubleValue == col2[i])))
                    {
                        res[i] = decimalValue;
                    }
                    else
                    {
                        // Rows whose divisor equals the marker are diverted above, so only zero
                        // divisors that are not the marker reach this conversion and throw.
                        res[i] = (decimal) ((double) (col1[i] % col2[i]));
                    }
                }
            }
            else
            {
                for (int j = 0; j < count; j++)
                {
                    res[j] = (decimal) ((double) (col1[j] % col2[j]));
                }
            }
        }
    }
}
