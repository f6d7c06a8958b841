/*
 * Subtracts a second column of values from a first column of char values, row by row, and writes
 * each difference into a result array of a chosen numeric type; the second column here holds
 * short, sbyte, byte, char or double values. Every method has the same two paths. When akj is
 * true, it reads the null settings of f[0], f[1] and g once, then writes g's null value for any
 * row where an input matches its column's null value, and the difference for every other row. When
 * akj is false, it subtracts every row with no checks. Both paths stop early as soon as akk
 * becomes true.
 */
namespace C1.DataEngine
{
    /// <summary>
    /// Subtraction form of BinaryArrayOperation: each override stores col1[index] - col2[index] in
    /// res[index]. C# evaluates that difference as int when both inputs are integral (char, short,
    /// sbyte and byte all promote to int) and as double when col2 is double, then converts it to
    /// the result element type. Char-with-short and char-with-sbyte versions carry the types in
    /// their names; the rest are Combine overloads told apart only by their array element types.
    /// col1, col2 and res must each hold at least count elements, or indexing throws.
    /// </summary>
    internal class SubtractBinary : BinaryArrayOperation
    {
        //------------------------------------
        // byte (char - short)
        internal override void ApplyCharShortByte(
            char[] col1, short[] col2,
            byte[] res, int count
            )
        {
            // The path is chosen once per call, so the loop on the other path runs with no per-row
            // null tests; for rows that match no null value, both paths store the same result.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                // Each flag is read once before the loop; changing AllowNull while the loop runs
                // does not affect this call.
                bool secondHasNulls = f[1].AllowNull;
                // When the first column disallows nulls, '\0' is only a placeholder: the row test
                // checks firstHasNulls before comparing, so a real '\0' in col1 is still
                // subtracted normally.
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                short secondNullValue = secondHasNulls ? f[1].NullValue.Int16Value : (short)0;
                // The value written for null rows comes from g in the result's own type (byte
                // here); it is not computed from either input's null value.
                byte resultNullValue = g.NullValue.ByteValue;
                // akk is tested before every row, including the first; once it is true, res
                // entries from that index onward keep whatever they held before the call. A count
                // of zero or less writes nothing.
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // && binds tighter than ||, so a row becomes null when col1 matches an allowed
                    // first null value or col2 matches an allowed second null value. For example,
                    // with a second null value of -1, every row whose col2 is -1 gets
                    // resultNullValue, whatever col1 holds.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (byte)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // The int difference is cut to its low 8 bits: 'A' (65) minus 70 gives -5, which the
            // byte cast turns into 251 in an unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (byte)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // char (char - short)
        internal override void ApplyCharShortChar(
            char[] col1, short[] col2,
            char[] res, int count
            )
        {
            // Same null handling as the byte version; only the result type and the place its null
            // value is read from change.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                // The short null value is read through Int16Value only when the second column
                // allows nulls; otherwise (short)0 is stored and never compared.
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                short secondNullValue = secondHasNulls ? f[1].NullValue.Int16Value : (short)0;
                // A char result null value lets null rows be told apart from computed characters
                // only if g's CharValue is a code that no real difference produces.
                char resultNullValue = g.NullValue.CharValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Both comparisons promote to int, so a col1 of 'A' matches a first null value
                    // of 'A' exactly; no character folding takes place.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (char)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'z' (122) minus 25 gives int 97, which the cast stores as 'a'; a negative difference
            // such as 5 - 10 = -5 wraps to char 65531 in an unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (char)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // double (char - short)
        internal override void ApplyCharShortDouble(
            char[] col1, short[] col2,
            double[] res, int count
            )
        {
            // With a double result there is no narrowing, so this version never wraps; only null
            // matching can change a row's output.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                short secondNullValue = secondHasNulls ? f[1].NullValue.Int16Value : (short)0;
                // The double null value comes from g's DoubleValue and is written unchanged into
                // null rows.
                double resultNullValue = g.NullValue.DoubleValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Row rule as before: a matching col1 or col2 value short-circuits the
                    // subtraction for that row.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // No cast is needed, because the int difference widens to double exactly: 'A' (65)
            // minus -100 stores 165.0.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // float (char - short)
        internal override void ApplyCharShortFloat(
            char[] col1, short[] col2,
            float[] res, int count
            )
        {
            // The float version mirrors the double one, reading its result null value from
            // g.NullValue.h.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                short secondNullValue = secondHasNulls ? f[1].NullValue.Int16Value : (short)0;
                // g.NullValue.h is used here as the float written into null rows.
                float resultNullValue = g.NullValue.h;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Only exact equality with a null value marks a row; neighbouring values are
                    // subtracted normally.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // The int difference converts implicitly to float. Char minus short ranges from -32767
            // to 98303, all within float's exact integer range, so 'A' minus 1000 stores -935f
            // exactly.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // decimal (char - short)
        internal override void ApplyCharShortDecimal(
            char[] col1, short[] col2,
            decimal[] res, int count
            )
        {
            // The decimal version follows the same two paths, with its result null value taken
            // from g.NullValue.i.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                short secondNullValue = secondHasNulls ? f[1].NullValue.Int16Value : (short)0;
                // g.NullValue.i supplies the decimal value written for null rows.
                decimal resultNullValue = g.NullValue.i;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Null rows are written directly and skip the int-to-decimal conversion.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // The int difference converts implicitly and exactly to decimal: 'A' (65) minus 15
            // stores 50m.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // long (char - sbyte)
        internal override void ApplyCharSbyteLong(
            char[] col1, sbyte[] col2,
            long[] res, int count
            )
        {
            // From here the second operand is sbyte; the shape of the method is unchanged.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                // The sbyte null value is read through SByteValue, and (sbyte)0 is stored only as
                // an unused placeholder.
                sbyte secondNullValue = secondHasNulls ? f[1].NullValue.SByteValue : (sbyte)0;
                // g.NullValue.a is used here as the long value for null rows.
                long resultNullValue = g.NullValue.a;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // A col2 of -128, for example, marks the row as null only if the second column
                    // allows nulls and its null value is -128.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // Char minus sbyte ranges from -127 to 65663 and widens to long unchanged: 'A' (65)
            // minus -5 stores 70.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // int (char - sbyte)
        internal override void ApplyCharSbyteInt(
            char[] col1, sbyte[] col2,
            int[] res, int count
            )
        {
            // The int version needs no conversion at all, so its output equals the promoted
            // difference.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                sbyte secondNullValue = secondHasNulls ? f[1].NullValue.SByteValue : (sbyte)0;
                // g.NullValue.b supplies the int written for null rows.
                int resultNullValue = g.NullValue.b;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // The difference is already int: 'A' (65) minus 100 stores -35.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // short (char - sbyte)
        internal override void ApplyCharSbyteShort(
            char[] col1, sbyte[] col2,
            short[] res, int count
            )
        {
            // The short version narrows the difference, so large char values can change sign.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                sbyte secondNullValue = secondHasNulls ? f[1].NullValue.SByteValue : (sbyte)0;
                // The short null value comes from g's Int16Value.
                short resultNullValue = g.NullValue.Int16Value;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // The null test runs before the narrowing cast, so wrapping never affects
                    // which rows count as null.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (short)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'A' (65) minus -128 gives 193, which fits a short; a col1 of 40000 minus 0 gives
            // 40000, which the cast stores as -25536 in an unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (short)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // sbyte (char - sbyte)
        internal override void ApplyCharSbyteSbyte(
            char[] col1, sbyte[] col2,
            sbyte[] res, int count
            )
        {
            // In the sbyte result version nearly any char above 127 wraps, so the results depend
            // on the cast.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                sbyte secondNullValue = secondHasNulls ? f[1].NullValue.SByteValue : (sbyte)0;
                // The sbyte null value for results is read from g, separately from the col2 null
                // value on the line above.
                sbyte resultNullValue = g.NullValue.SByteValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Input matching compares col2 values with the second column's null value, not
                    // with the result's null value.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (sbyte)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'A' (65) minus -100 gives 165, which the sbyte cast stores as -91 (165 - 256) in an
            // unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (sbyte)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // byte (char - sbyte)
        internal override void ApplyCharSbyteByte(
            char[] col1, sbyte[] col2,
            byte[] res, int count
            )
        {
            // The byte result path for char minus sbyte keeps the low 8 bits of each difference.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                sbyte secondNullValue = secondHasNulls ? f[1].NullValue.SByteValue : (sbyte)0;
                // The result null value is a byte from g, chosen independently of either input
                // type.
                byte resultNullValue = g.NullValue.ByteValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Row test as before; only columns whose AllowNull is true take part in it.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (byte)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'A' (65) minus 100 gives -35, stored as byte 221 in an unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (byte)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // char (char - sbyte)
        internal override void ApplyCharSbyteChar(
            char[] col1, sbyte[] col2,
            char[] res, int count
            )
        {
            // The char result version can turn a small difference back into a printable character.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                sbyte secondNullValue = secondHasNulls ? f[1].NullValue.SByteValue : (sbyte)0;
                // The char null value comes from g's CharValue.
                char resultNullValue = g.NullValue.CharValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Null rows are written as-is, so the char cast below applies only to real
                    // differences.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (char)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'a' (97) minus -1 gives 98, stored as 'b'; subtracting a negative sbyte moves the
            // code point upward.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (char)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // double (char - sbyte)
        internal override void ApplyCharSbyteDouble(
            char[] col1, sbyte[] col2,
            double[] res, int count
            )
        {
            // The double result for char minus sbyte is exact for every input pair.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                sbyte secondNullValue = secondHasNulls ? f[1].NullValue.SByteValue : (sbyte)0;
                // DoubleValue from g is the result null value.
                double resultNullValue = g.NullValue.DoubleValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // The null test runs before the subtraction, so the difference is never
                    // computed for null rows.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // 'A' (65) minus 5 stores 60.0; the int difference widens without rounding.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // float (char - sbyte)
        internal override void ApplyCharSbyteFloat(
            char[] col1, sbyte[] col2,
            float[] res, int count
            )
        {
            // The float version reads its result null value from g.NullValue.h.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                sbyte secondNullValue = secondHasNulls ? f[1].NullValue.SByteValue : (sbyte)0;
                // g.NullValue.h is used as the float written for null rows.
                float resultNullValue = g.NullValue.h;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Same row rule: either input matching its allowed null value makes the row
                    // null.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // Char minus sbyte ranges from -127 to 65663, so every difference converts to float
            // exactly.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // decimal (char - sbyte)
        internal override void ApplyCharSbyteDecimal(
            char[] col1, sbyte[] col2,
            decimal[] res, int count
            )
        {
            // The decimal version for char minus sbyte follows the same two paths.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                sbyte secondNullValue = secondHasNulls ? f[1].NullValue.SByteValue : (sbyte)0;
                // g.NullValue.i is the decimal used for null rows.
                decimal resultNullValue = g.NullValue.i;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Unmatched rows fall through to the exact decimal conversion below.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // 'A' (65) minus -35 stores 100m.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // long (char - byte)
        internal override void ApplyCharByteLong(
            char[] col1, byte[] col2,
            long[] res, int count
            )
        {
            // From here the second operand is byte; because byte is unsigned, the smallest
            // difference is 0 - 255.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                // The byte null value is read through ByteValue, with (byte)0 as an unused
                // placeholder.
                byte secondNullValue = secondHasNulls ? f[1].NullValue.ByteValue : (byte)0;
                // g.NullValue.a is the long result null value.
                long resultNullValue = g.NullValue.a;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // With a second null value of 0, every row whose col2 is 0 becomes null, while
                    // a col1 of '\0' stays valid unless the first column allows nulls and uses
                    // '\0'.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // Char minus byte ranges from -255 to 65535 and widens to long unchanged: 'A' (65)
            // minus 200 stores -135.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // int (char - byte)
        internal override void ApplyCharByteInt(
            char[] col1, byte[] col2,
            int[] res, int count
            )
        {
            // The int version needs no conversion after subtraction.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                byte secondNullValue = secondHasNulls ? f[1].NullValue.ByteValue : (byte)0;
                // g.NullValue.b supplies the int for null rows.
                int resultNullValue = g.NullValue.b;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // 'z' (122) minus 22 stores 100.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // short (char - byte)
        internal override void Combine(
            char[] col1, byte[] col2,
            short[] res, int count
            )
        {
            // This is the first of the Combine overloads; the short result array alone separates
            // it from the other char-and-byte versions.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                byte secondNullValue = secondHasNulls ? f[1].NullValue.ByteValue : (byte)0;
                // The short result null value comes from Int16Value.
                short resultNullValue = g.NullValue.Int16Value;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // The null test runs before the short cast, so narrowing never changes which
                    // rows are null.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (short)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'A' (65) minus 200 gives -135, which fits a short; a col1 of 65535 minus 0 wraps to
            // -1 in an unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (short)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // sbyte (char - byte)
        internal override void Combine(
            char[] col1, byte[] col2,
            sbyte[] res, int count
            )
        {
            // The sbyte overload for char minus byte is the narrowest signed result.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                byte secondNullValue = secondHasNulls ? f[1].NullValue.ByteValue : (byte)0;
                // The sbyte result null value is read from g's SByteValue.
                sbyte resultNullValue = g.NullValue.SByteValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Row test unchanged from the earlier versions.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (sbyte)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'd' (100) minus 50 stores 50; a col1 of 300 minus 0 keeps the low 8 bits, 44, in an
            // unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (sbyte)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // byte (char - byte)
        internal override void Combine(
            char[] col1, byte[] col2,
            byte[] res, int count
            )
        {
            // The byte overload keeps the low 8 bits of each difference.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                byte secondNullValue = secondHasNulls ? f[1].NullValue.ByteValue : (byte)0;
                // ByteValue from g is the result null value.
                byte resultNullValue = g.NullValue.ByteValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Inputs that match neither null value always reach the subtraction.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (byte)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 10 minus 20 gives -10, stored as byte 246 in an unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (byte)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // char (char - byte)
        internal override void Combine(
            char[] col1, byte[] col2,
            char[] res, int count
            )
        {
            // The char overload maps each difference back to a code point.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                byte secondNullValue = secondHasNulls ? f[1].NullValue.ByteValue : (byte)0;
                // The char result null value comes from g's CharValue.
                char resultNullValue = g.NullValue.CharValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Null matching compares raw values; 'A' and 'a' count as different.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (char)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'a' (97) minus 32 gives 65, stored as 'A'.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (char)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // double (char - byte)
        internal override void Combine(
            char[] col1, byte[] col2,
            double[] res, int count
            )
        {
            // The double overload for char minus byte is exact for every pair.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                byte secondNullValue = secondHasNulls ? f[1].NullValue.ByteValue : (byte)0;
                // DoubleValue from g is written for null rows.
                double resultNullValue = g.NullValue.DoubleValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Either column's match is enough; both need not match.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // 'A' (65) minus 255 stores -190.0.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // float (char - byte)
        internal override void Combine(
            char[] col1, byte[] col2,
            float[] res, int count
            )
        {
            // The float overload reads its null value from g.NullValue.h.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                byte secondNullValue = secondHasNulls ? f[1].NullValue.ByteValue : (byte)0;
                // g.NullValue.h supplies the float for null rows.
                float resultNullValue = g.NullValue.h;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Row test as before.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // Char minus byte ranges from -255 to 65535, all exact in float.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // decimal (char - byte)
        internal override void Combine(
            char[] col1, byte[] col2,
            decimal[] res, int count
            )
        {
            // The decimal overload for char minus byte follows the same pattern.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                byte secondNullValue = secondHasNulls ? f[1].NullValue.ByteValue : (byte)0;
                // g.NullValue.i is the decimal for null rows.
                decimal resultNullValue = g.NullValue.i;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Matched rows skip the conversion entirely.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // 'A' (65) minus 5 stores 60m.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // long (char - char)
        internal override void Combine(
            char[] col1, char[] col2,
            long[] res, int count
            )
        {
            // From here both operands are char; each column still has its own AllowNull flag and
            // null value.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                // The second null value is read through CharValue, just like the first, but from
                // f[1].
                char secondNullValue = secondHasNulls ? f[1].NullValue.CharValue : '\0';
                // g.NullValue.a is the long result null value.
                long resultNullValue = g.NullValue.a;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Two char columns can share the same null value; a row is null if either
                    // column matches it and allows nulls.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // Char minus char ranges from -65535 to 65535: 'a' (97) minus 'A' (65) stores 32L.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // int (char - char)
        internal override void Combine(
            char[] col1, char[] col2,
            int[] res, int count
            )
        {
            // The int overload stores the promoted difference directly.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                char secondNullValue = secondHasNulls ? f[1].NullValue.CharValue : '\0';
                // g.NullValue.b supplies the int for null rows.
                int resultNullValue = g.NullValue.b;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // 'A' minus 'a' stores -32.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // short (char - char)
        internal override void Combine(
            char[] col1, char[] col2,
            short[] res, int count
            )
        {
            // The short overload narrows the char difference.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                char secondNullValue = secondHasNulls ? f[1].NullValue.CharValue : '\0';
                // The short result null value is read from Int16Value.
                short resultNullValue = g.NullValue.Int16Value;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // The null test runs first, so narrowing never marks a row as null.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (short)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'a' (97) minus 'b' (98) stores -1; 65535 minus 0 also stores -1 after wrapping in an
            // unchecked context, so the two results cannot be told apart.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (short)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // sbyte (char - char)
        internal override void Combine(
            char[] col1, char[] col2,
            sbyte[] res, int count
            )
        {
            // The sbyte overload for char minus char keeps 8 signed bits.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                char secondNullValue = secondHasNulls ? f[1].NullValue.CharValue : '\0';
                // The sbyte result null value comes from g's SByteValue.
                sbyte resultNullValue = g.NullValue.SByteValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Row test unchanged.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (sbyte)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'z' (122) minus 'A' (65) gives 57, which fits an sbyte; 'A' minus 'z' gives -57,
            // which also fits.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (sbyte)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // byte (char - char)
        internal override void Combine(
            char[] col1, char[] col2,
            byte[] res, int count
            )
        {
            // The byte overload keeps the low 8 bits of a char difference.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                char secondNullValue = secondHasNulls ? f[1].NullValue.CharValue : '\0';
                // ByteValue from g is the result null value.
                byte resultNullValue = g.NullValue.ByteValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Rows that match no null value always reach the cast.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (byte)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'A' (65) minus 'B' (66) gives -1, stored as byte 255 in an unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (byte)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // char (char - char)
        internal override void Combine(
            char[] col1, char[] col2,
            char[] res, int count
            )
        {
            // The char overload yields a character from two characters.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                char secondNullValue = secondHasNulls ? f[1].NullValue.CharValue : '\0';
                // g's CharValue is written for null rows.
                char resultNullValue = g.NullValue.CharValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Equal characters in both columns are not null by themselves; they produce a
                    // difference of 0.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (char)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // 'a' (97) minus 'A' (65) gives 32, stored as the space character; 'A' minus 'a' wraps
            // to char 65504 in an unchecked context.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (char)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
        // double (char - char)
        internal override void Combine(
            char[] col1, char[] col2,
            double[] res, int count
            )
        {
            // The double overload for char minus char is exact.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                char secondNullValue = secondHasNulls ? f[1].NullValue.CharValue : '\0';
                // DoubleValue from g is the result null value.
                double resultNullValue = g.NullValue.DoubleValue;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Row test as before.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // 'a' minus 'A' stores 32.0.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // float (char - char)
        internal override void Combine(
            char[] col1, char[] col2,
            float[] res, int count
            )
        {
            // The float overload reads its result null value from g.NullValue.h.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                char secondNullValue = secondHasNulls ? f[1].NullValue.CharValue : '\0';
                // g.NullValue.h is the float for null rows.
                float resultNullValue = g.NullValue.h;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Either input's allowed null value makes the row null.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // The range -65535 to 65535 is exact in float.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // decimal (char - char)
        internal override void Combine(
            char[] col1, char[] col2,
            decimal[] res, int count
            )
        {
            // The decimal overload for char minus char follows the same two paths.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                char secondNullValue = secondHasNulls ? f[1].NullValue.CharValue : '\0';
                // g.NullValue.i supplies the decimal for null rows.
                decimal resultNullValue = g.NullValue.i;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // Matched rows never convert.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = col1[index] - col2[index];
                } // next cycle
            }
            else
            {
            // 'a' minus 'A' stores 32m.
            for (int index = 0; index < count && !akk; index++)
                res[index] = col1[index] - col2[index];
            } // next cycle
        } // function
        //------------------------------------
        // long (char - double)
        internal override void Combine(
            char[] col1, double[] col2,
            long[] res, int count
            )
        {
            // With a double second operand, the subtraction is done in double and only then
            // converted to long.
            if (akj)
            {
                // if Null columns exist
                bool firstHasNulls = f[0].AllowNull;
                bool secondHasNulls = f[1].AllowNull;
                char firstNullValue = firstHasNulls ? f[0].NullValue.CharValue : '\0';
                // The double null value comes from DoubleValue; 0.0 is only a placeholder and is
                // never compared when the second column disallows nulls.
                double secondNullValue = secondHasNulls ? f[1].NullValue.DoubleValue : 0.0;
                // g.NullValue.a is the long for null rows.
                long resultNullValue = g.NullValue.a;
                for (int index = 0; index < count && !akk; index++) // interruption
                {
                    // col2 is compared to its null value with exact double equality, so 1.0 and
                    // 1.0000001 count as different.
                    if (firstHasNulls && firstNullValue == col1[index] ||
                        secondHasNulls && secondNullValue == col2[index])
                        res[index] = resultNullValue;
                    else
                        res[index] = (long)(col1[index] - col2[index]);
                } // next cycle
            }
            else
            {
            // The long cast truncates toward zero: 'A' (65) minus 0.5 gives 64.5, stored as 64,
            // and 'A' minus 65.9 gives -0.9, stored as 0.
            for (int index = 0; index < count && !akk; index++)
                res[index] = (long)(col1[index] - col2[index]);
            } // next cycle
        } // function
        //------------------------------------
    } // end SubtractBinary
} // end namespace
