/*
 * Subtracts a right column from a decimal left column row by row, writing res[i] from col1[i] and
 * col2[i] for each index from 0 to count-1; the right operand and the result take various element
 * types, and each Op overload handles one pairing. The caller picks the overload by the array
 * types and must set _allowNull, _columns[0], _columns[1] and _resultColumn first, since every
 * overload reads them. When _allowNull is set, each column's null sentinel is read once, and any
 * row whose operand equals a sentinel gets the result column's sentinel instead of a difference.
 * Except in the decimal-decimal overloads, col1[i] is converted to the right operand's type before
 * subtracting, so the arithmetic runs in int, float or double. The difference is then converted to
 * the element type of res.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Holds the Op overrides for subtraction. Every overload has the same shape: a null-aware loop
    /// and a plain loop, each over indices 0 to count-1. Results come back only through what is
    /// written into res.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true,ApplyToMembers=true)]
	internal class SubtractBinary :BinaryOperation
    {
        /// <summary>
        /// Truncates col1[i] toward zero into an sbyte, subtracts col2[i] in int arithmetic and
        /// widens the int to double. Example: 12.7m and 5 give (sbyte)12 - 5 = 7, stored as 7.0.
        /// The decimal-to-sbyte conversion throws OverflowException whenever the truncated value
        /// lies outside -128..127, in checked and unchecked code alike, so one such row ends the
        /// call with the earlier rows already written.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
        {
            int i;
            // _allowNull picks the path: the sentinel-aware loop below, or the plain loop in the
            // else branch, which subtracts every row, including any that hold a column's
            // NullValue.
            if (_allowNull)
            {
                // The AllowNull flags and sentinels are copied into locals once before the loop,
                // so changing them on the columns while the loop runs does not affect this call.
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				// For a column that does not allow nulls, the sentinel is set to 0 only as a
				// placeholder; the && in the row test stops when isAllowNull1 is false, so a
				// genuine 0 in that column is never taken as null.
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nullSbyte = isAllowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The result sentinel is read without checking the result column's own AllowNull,
				// and it is the value written for every null row.
				double nullDouble = _resultColumn.NullValue.doubleValue;
            
                // With count at 0 or below, the loop body never runs and res is left untouched; if
                // count exceeds any array's length, the access at that index throws
                // IndexOutOfRangeException after the earlier rows are written.
                for (i = 0; i < count; i++)
                {
                    // A row counts as null when either operand equals its column's sentinel;
                    // decimal equality ignores scale, so 5.00m matches a sentinel of 5m.
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullSbyte == col2[i])
                    {
                        res[i] = nullDouble;
                    }
                    else
                    {
                        // The conversion runs only for non-null rows, so a sentinel in col1
                        // outside the sbyte range is skipped here, whereas the plain loop below
                        // converts it and throws.
                        res[i] = (sbyte)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (sbyte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Uses the same conversion as the double overload, but the int difference goes to float;
        /// it lies within -255..255, so float holds it exactly. Example: -3.9m and 10 give
        /// (sbyte)-3 - 10 = -13, stored as -13f.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nullSbyte = isAllowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nullFloat = _resultColumn.NullValue.floatValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullSbyte == col2[i])
                    {
                        res[i] = nullFloat;
                    }
                    else
                    {
                        res[i] = (sbyte)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (sbyte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Because col1[i] is truncated to sbyte before the subtraction, the fraction of the
        /// decimal is lost even though res is decimal: 2.5m and 1 give 2 - 1 = 1m, not 1.5m.
        /// </summary>
        internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte nullSbyte = isAllowNull2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// nullDecimal2 is the result column's sentinel here, distinct from nullDecimal,
				// which belongs to the first column.
				decimal nullDecimal2 = _resultColumn.NullValue.decimalValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullSbyte == col2[i])
                    {
                        res[i] = nullDecimal2;
                    }
                    else
                    {
                        res[i] = (sbyte)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (sbyte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Truncates col1[i] into a byte, which throws OverflowException when the truncated value
        /// is outside 0..255. The subtraction then runs in int because both byte operands are
        /// promoted, so negative differences survive: 200m and 250 give -50L.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullByte = isAllowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				long nullInt64 = _resultColumn.NullValue.longValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullByte == col2[i])
                    {
                        res[i] = nullInt64;
                    }
                    else
                    {
                        // No cast is written for long because the int difference widens
                        // implicitly.
                        res[i] = (byte)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (byte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Uses identical arithmetic with an int result; byte minus byte lies in -255..255, so the
        /// int needs no further conversion. Example: 17.9m and 3 give 17 - 3 = 14.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullByte = isAllowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				int nullInt32 = _resultColumn.NullValue.intValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullByte == col2[i])
                    {
                        res[i] = nullInt32;
                    }
                    else
                    {
                        res[i] = (byte)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (byte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The int difference is cast to short; its range of -255..255 always fits, so the cast
        /// never changes a value in this overload.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullByte = isAllowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				short nullInt16 = _resultColumn.NullValue.shortValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullByte == col2[i])
                    {
                        res[i] = nullInt16;
                    }
                    else
                    {
                        // The explicit cast is needed because C# has no implicit conversion from
                        // int to short.
                        res[i] = (short)((byte)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (short)((byte)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The int difference is cast to sbyte, which keeps only the low 8 bits in an unchecked
        /// context. Example: 10m and 200 give -190, which becomes 66 (-190 + 256).
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullByte = isAllowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nullSbyte = _resultColumn.NullValue.sbyteValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullByte == col2[i])
                    {
                        res[i] = nullSbyte;
                    }
                    else
                    {
                        res[i] = (sbyte)((byte)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (sbyte)((byte)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Casting the int difference to byte keeps only its low 8 bits when unchecked, so negative
        /// differences wrap: 3m and 5 give -2, stored as 254.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullByte = isAllowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte nullByte2 = _resultColumn.NullValue.byteValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullByte == col2[i])
                    {
                        res[i] = nullByte2;
                    }
                    else
                    {
                        res[i] = (byte)((byte)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (byte)((byte)col1[i] - col2[i]);
                }
            }
        }

        internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullByte = isAllowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				char nullChar = _resultColumn.NullValue.charValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullByte == col2[i])
                    {
                        res[i] = nullChar;
                    }
                    else
                    {
                        res[i] = (char)((byte)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (char)((byte)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The int difference, at most 255 in magnitude, converts to double exactly. Example: 0.9m
        /// and 1 give 0 - 1 = -1.0, since 0.9m truncates to 0.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullByte = isAllowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				double nullDouble = _resultColumn.NullValue.doubleValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullByte == col2[i])
                    {
                        res[i] = nullDouble;
                    }
                    else
                    {
                        res[i] = (byte)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (byte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Works like the double overload but stores a float; every value in -255..255 is exact in
        /// float.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullByte = isAllowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				float nullFloat = _resultColumn.NullValue.floatValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullByte == col2[i])
                    {
                        res[i] = nullFloat;
                    }
                    else
                    {
                        res[i] = (byte)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (byte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// res is decimal, yet the difference is a whole number, because col1[i] is truncated to
        /// byte first: 9.99m and 4 give 9 - 4 = 5m.
        /// </summary>
        internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				byte nullByte = isAllowNull2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nullDecimal2 = _resultColumn.NullValue.decimalValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullByte == col2[i])
                    {
                        res[i] = nullDecimal2;
                    }
                    else
                    {
                        res[i] = (byte)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (byte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Truncates col1[i] into a char code unit, which throws OverflowException outside
        /// 0..65535. It then subtracts col2[i] in int arithmetic and widens the result to long.
        /// Example: 100m and 'A' (65) give 35L.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				// The '\0' placeholder is compared only when the second column allows nulls,
				// because the row test short-circuits on isAllowNull2.
				char nullChar = isAllowNull2 ? _columns[1].NullValue.charValue : '\0';
				long nullInt64 = _resultColumn.NullValue.longValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullChar == col2[i])
                    {
                        res[i] = nullInt64;
                    }
                    else
                    {
                        res[i] = (char)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// char minus char in int spans -65535..65535, so the int result needs no conversion.
        /// Example: 66.4m and 'B' (66) give 0.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullChar = isAllowNull2 ? _columns[1].NullValue.charValue : '\0';
				int nullInt32 = _resultColumn.NullValue.intValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullChar == col2[i])
                    {
                        res[i] = nullInt32;
                    }
                    else
                    {
                        res[i] = (char)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The int difference can exceed the short range; when unchecked, the cast keeps the low 16
        /// bits, so 0m and a code unit of 40000 give -40000, stored as 25536.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullChar = isAllowNull2 ? _columns[1].NullValue.charValue : '\0';
				short nullInt16 = _resultColumn.NullValue.shortValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullChar == col2[i])
                    {
                        res[i] = nullInt16;
                    }
                    else
                    {
                        res[i] = (short)((char)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (short)((char)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Only the low 8 bits of the int difference survive the sbyte cast when unchecked: 300m
        /// and '\0' give 300, stored as 44.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullChar = isAllowNull2 ? _columns[1].NullValue.charValue : '\0';
				sbyte nullSbyte = _resultColumn.NullValue.sbyteValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullChar == col2[i])
                    {
                        res[i] = nullSbyte;
                    }
                    else
                    {
                        res[i] = (sbyte)((char)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (sbyte)((char)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The byte cast wraps negative or large differences when unchecked: 1m and a code unit of
        /// 2 give -1, stored as 255.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullChar = isAllowNull2 ? _columns[1].NullValue.charValue : '\0';
				byte nullByte = _resultColumn.NullValue.byteValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullChar == col2[i])
                    {
                        res[i] = nullByte;
                    }
                    else
                    {
                        res[i] = (byte)((char)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (byte)((char)col1[i] - col2[i]);
                }
            }
        }

        internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullChar = isAllowNull2 ? _columns[1].NullValue.charValue : '\0';
				char nullChar2 = _resultColumn.NullValue.charValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullChar == col2[i])
                    {
                        res[i] = nullChar2;
                    }
                    else
                    {
                        res[i] = (char)((char)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (char)((char)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The int difference converts to double exactly. A decimal whose truncated value falls
        /// outside 0..65535, such as -1m, throws OverflowException before any subtraction on that
        /// row.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullChar = isAllowNull2 ? _columns[1].NullValue.charValue : '\0';
				double nullDouble = _resultColumn.NullValue.doubleValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullChar == col2[i])
                    {
                        res[i] = nullDouble;
                    }
                    else
                    {
                        res[i] = (char)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Stores the int difference as float; its magnitude stays below 2^24, so no rounding
        /// occurs.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullChar = isAllowNull2 ? _columns[1].NullValue.charValue : '\0';
				float nullFloat = _resultColumn.NullValue.floatValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullChar == col2[i])
                    {
                        res[i] = nullFloat;
                    }
                    else
                    {
                        res[i] = (char)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The stored difference is a whole number because col1[i] is truncated to a code unit
        /// first: 65.5m and 'A' give 0m.
        /// </summary>
        internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				char nullChar = isAllowNull2 ? _columns[1].NullValue.charValue : '\0';
				decimal nullDecimal2 = _resultColumn.NullValue.decimalValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullChar == col2[i])
                    {
                        res[i] = nullDecimal2;
                    }
                    else
                    {
                        res[i] = (char)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Converts col1[i] to double, which can round a decimal with more significant digits than
        /// double holds. It subtracts in double, then truncates toward zero into long. Example:
        /// 10.75m and 0.5 give 10.25, stored as 10, and a difference of -10.25 gives -10. A NaN or
        /// out-of-range difference yields an unspecified long when unchecked.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				// Double sentinels are matched with ==, so a NaN sentinel matches no row, because
				// NaN compares unequal to everything, itself included.
				double nullDouble = isAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				long nullInt64 = _resultColumn.NullValue.longValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDouble == col2[i])
                    {
                        res[i] = nullInt64;
                    }
                    else
                    {
                        res[i] = (long)((double)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (long)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Uses the same double arithmetic, truncated into int: 5m and 7.9 give -2.9, stored as -2.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullDouble = isAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				int nullInt32 = _resultColumn.NullValue.intValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDouble == col2[i])
                    {
                        res[i] = nullInt32;
                    }
                    else
                    {
                        res[i] = (int)((double)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (int)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The double difference is converted straight to short, truncating toward zero: 1.5m and
        /// 0.25 give 1.25, stored as 1. A difference outside -32768..32767 gives an unspecified
        /// short when unchecked.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullDouble = isAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				short nullInt16 = _resultColumn.NullValue.shortValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDouble == col2[i])
                    {
                        res[i] = nullInt16;
                    }
                    else
                    {
                        res[i] = (short)((double)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (short)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncates the double difference into sbyte: -3m and 0.5 give -3.5, stored as -3.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullDouble = isAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				sbyte nullSbyte = _resultColumn.NullValue.sbyteValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDouble == col2[i])
                    {
                        res[i] = nullSbyte;
                    }
                    else
                    {
                        res[i] = (sbyte)((double)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (sbyte)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncates toward zero into byte: 3m and 0.4 give 2.6, stored as 2, and a difference of
        /// -0.5 truncates to 0, which is in range.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullDouble = isAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				byte nullByte = _resultColumn.NullValue.byteValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDouble == col2[i])
                    {
                        res[i] = nullByte;
                    }
                    else
                    {
                        res[i] = (byte)((double)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (byte)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The double difference is truncated into ushort, and that value is reinterpreted as a
        /// char code unit: 70m and 4.5 give 65.5, then 65, stored as 'A'.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullDouble = isAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				char nullChar = _resultColumn.NullValue.charValue;
            
                for (i = 0; i < count; i++)
                {
                    // Under ==, a -0.0 in col2 equals a 0.0 sentinel, so such a row is treated as
                    // null.
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDouble == col2[i])
                    {
                        res[i] = nullChar;
                    }
                    else
                    {
                        res[i] = (char)(ushort)((double)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (char)(ushort)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Subtracts in double; the outer cast is an identity. Rounding comes from both the
        /// decimal-to-double conversion and the subtraction: 0.1m and 0.3 give -0.19999999999999998
        /// rather than -0.2.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullDouble = isAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				double nullDouble2 = _resultColumn.NullValue.doubleValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDouble == col2[i])
                    {
                        res[i] = nullDouble2;
                    }
                    else
                    {
                        res[i] = (double)((double)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (double)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The double difference is rounded to the nearest float, so 1m and 0.1 give 0.9 at float
        /// precision; a difference beyond the float range becomes an infinity.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullDouble = isAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				float nullFloat = _resultColumn.NullValue.floatValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDouble == col2[i])
                    {
                        res[i] = nullFloat;
                    }
                    else
                    {
                        res[i] = (float)((double)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (float)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The difference is computed in double and converted back to decimal. That conversion
        /// throws OverflowException when the double is NaN, an infinity or larger in magnitude than
        /// decimal.MaxValue, so a NaN in col2 on a non-null row ends the call.
        /// </summary>
        internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				double nullDouble = isAllowNull2 ? _columns[1].NullValue.doubleValue : 0;
				decimal nullDecimal2 = _resultColumn.NullValue.decimalValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDouble == col2[i])
                    {
                        res[i] = nullDecimal2;
                    }
                    else
                    {
                        res[i] = (decimal)((double)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (decimal)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Converts col1[i] to float, which keeps about seven significant digits, so 16777217m
        /// becomes 16777216f. It subtracts in float and truncates toward zero into long. Example:
        /// 4.5m and 1.25f give 3.25, stored as 3.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				// The float placeholder 0 is compared only when the second column allows nulls, so
				// a genuine 0f in a non-null column is subtracted normally.
				float nullFloat = isAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				long nullInt64 = _resultColumn.NullValue.longValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullFloat == col2[i])
                    {
                        res[i] = nullInt64;
                    }
                    else
                    {
                        res[i] = (long)((float)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (long)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Uses float arithmetic, then truncates into int: 2m and 2.5f give -0.5, stored as 0.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullFloat = isAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				int nullInt32 = _resultColumn.NullValue.intValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullFloat == col2[i])
                    {
                        res[i] = nullInt32;
                    }
                    else
                    {
                        res[i] = (int)((float)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (int)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncates the float difference into short; outside -32768..32767, the result is
        /// unspecified when unchecked.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullFloat = isAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				short nullInt16 = _resultColumn.NullValue.shortValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullFloat == col2[i])
                    {
                        res[i] = nullInt16;
                    }
                    else
                    {
                        res[i] = (short)((float)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (short)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncates the float difference into sbyte: 100m and -20.5f give 120.5, stored as 120,
        /// which still fits the sbyte range.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullFloat = isAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				sbyte nullSbyte = _resultColumn.NullValue.sbyteValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullFloat == col2[i])
                    {
                        res[i] = nullSbyte;
                    }
                    else
                    {
                        res[i] = (sbyte)((float)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (sbyte)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncates the float difference into byte: 255.9m and 0f give 255.9 at float precision,
        /// stored as 255.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullFloat = isAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				byte nullByte = _resultColumn.NullValue.byteValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullFloat == col2[i])
                    {
                        res[i] = nullByte;
                    }
                    else
                    {
                        res[i] = (byte)((float)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (byte)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncates the float difference through ushort into a char code unit: 66m and 1.5f give
        /// 64.5, then 64, stored as '@'.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullFloat = isAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				char nullChar = _resultColumn.NullValue.charValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullFloat == col2[i])
                    {
                        res[i] = nullChar;
                    }
                    else
                    {
                        res[i] = (char)(ushort)((float)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (char)(ushort)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Subtracts in float and only then widens to double, so the result carries float rounding:
        /// 0.1m and 0f give 0.10000000149011612, not 0.1.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullFloat = isAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				double nullDouble = _resultColumn.NullValue.doubleValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullFloat == col2[i])
                    {
                        res[i] = nullDouble;
                    }
                    else
                    {
                        // No outer cast is written: the float difference widens implicitly to
                        // double.
                        res[i] = (float)col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (float)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Float subtraction with an identity outer cast. Converting col1[i] cannot overflow, since
        /// decimal.MaxValue, about 7.9e28, lies well inside the float range.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullFloat = isAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				float nullFloat2 = _resultColumn.NullValue.floatValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullFloat == col2[i])
                    {
                        res[i] = nullFloat2;
                    }
                    else
                    {
                        res[i] = (float)((float)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (float)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The float difference converts to decimal, throwing OverflowException for NaN, an
        /// infinity or a magnitude beyond decimal.MaxValue; so a NaN in col2 on a non-null row ends
        /// the call.
        /// </summary>
        internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				float nullFloat = isAllowNull2 ? _columns[1].NullValue.floatValue : 0;
				decimal nullDecimal2 = _resultColumn.NullValue.decimalValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullFloat == col2[i])
                    {
                        res[i] = nullDecimal2;
                    }
                    else
                    {
                        res[i] = (decimal)((float)col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (decimal)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Subtracts exactly in decimal, which throws OverflowException if the difference exceeds
        /// the decimal range. It then truncates toward zero into long, throwing OverflowException
        /// outside the long range. Example: 7.5m and 2.25m give 5.25m, stored as 5.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				// Here nullDecimal2 is the second column's sentinel, not the result's; the result
				// sentinel is nullInt64.
				decimal nullDecimal2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				long nullInt64 = _resultColumn.NullValue.longValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDecimal2 == col2[i])
                    {
                        res[i] = nullInt64;
                    }
                    else
                    {
                        // The parentheses make the subtraction decimal, and only its result is
                        // converted, so no fraction is lost before subtracting.
                        res[i] = (long)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncates the decimal difference toward zero into int, throwing OverflowException
        /// outside the int range: 1.2m and 3.7m give -2.5m, stored as -2.
        /// </summary>
        internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
            int i;
            if (_allowNull)
            {
                bool isAllowNull1 = _columns[0].AllowNull;
                bool isAllowNull2 = _columns[1].AllowNull;
				decimal nullDecimal = isAllowNull1 ? _columns[0].NullValue.decimalValue : 0;
				// nullDecimal2 again holds the second input column's sentinel, and it is compared
				// only when that column allows nulls.
				decimal nullDecimal2 = isAllowNull2 ? _columns[1].NullValue.decimalValue : 0;
				int nullInt32 = _resultColumn.NullValue.intValue;
            
                for (i = 0; i < count; i++)
                {
                    if (isAllowNull1 && nullDecimal == col1[i] ||
                        isAllowNull2 && nullDecimal2 == col2[i])
                    {
                        res[i] = nullInt32;
                    }
                    else
                    {
                        res[i] = (int)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }
    }
}
