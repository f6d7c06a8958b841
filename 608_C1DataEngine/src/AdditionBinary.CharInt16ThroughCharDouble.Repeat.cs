/*
 * Adds a char column element by element to a short, sbyte, byte, char or double column, and writes
 * each sum into a result array whose element type is set by the chosen overload. Every overload
 * follows the same shape. When _allowNull is set, it reads each input column's AllowNull flag and
 * NullValue sentinel, and the result column's sentinel, once before the loop. It then writes the
 * result sentinel wherever either input matches its own column's sentinel, and the converted sum
 * everywhere else. When _allowNull is clear it just adds. The operands are added in the type C#
 * promotes them to (int for the integral pairs, double when the second column is double) and then
 * converted to the result type, and both loops poll the inherited _cancelled flag before every
 * element.
 */
using System.Reflection;

namespace C1.DataEngine
{
    /// <summary>
    /// Overrides BinaryOperation's Op overloads for the combinations whose first operand is char.
    /// The fields used here (_allowNull, _columns, _resultColumn, _cancelled) are inherited. On the
    /// null-aware path _columns must hold at least two entries and _resultColumn must be non-null.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class AdditionBinary : BinaryOperation
    {
        /// <summary>
        /// Adds char and short into an int array with no narrowing: both operands are promoted to
        /// int, so every sum from -32768 to 98302 (65535 + 32767) is stored exactly, e.g. 65 +
        /// (-70) = -5. count must not exceed the length of any of the three arrays, or indexing
        /// throws IndexOutOfRangeException; a count of zero or less writes nothing.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, int[] res, int count)
        {
            // _allowNull selects the sentinel-checking loop; when it is false the fast loop below
            // adds every pair, including values that happen to equal a column's NullValue.
            if (_allowNull)
            {
                // Per-column flags and sentinels are read once before the loop, so each element
                // only costs plain comparisons.
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                // A column that does not allow nulls gets a placeholder of 0 here; it is never
                // compared because the false flag short-circuits the && in the row test, so a real
                // 0 in that column is still added.
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                // The result sentinel comes from the NullValue member matching the res element
                // type, here intValue, and is written unchanged for null rows.
                var res3NullVal = _resultColumn.NullValue.intValue;
                int i = 0;
                // The cancel flag is polled before each element; once it is set the loop ends and
                // res keeps whatever it already held from index i onward.
                while (i < count && !_cancelled)
                {
                    // Either operand being null makes the row null: with a short sentinel of
                    // -32768, a row holding 65 and -32768 gets res3NullVal even though the char
                    // side is valid.
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                // Fast path: same addition and cancellation check, but no sentinel lookups, so it
                // never touches _columns or _resultColumn.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Stores char + short into a short array. In the default unchecked context the cast keeps
        /// the low 16 bits of the int sum, so 40000 + 0 becomes -25536 (40000 - 65536), while sums
        /// within -32768..32767 pass through unchanged.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var res3NullVal = _resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    // The null sentinel is assigned directly and never goes through the narrowing
                    // cast on the other branch.
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Narrows char + short to sbyte by keeping the low 8 bits: 65 + 70 = 135 is stored as
        /// -121, and only sums in -128..127 keep their value.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                // sbyteValue is read so the sentinel's type matches res exactly.
                var res3NullVal = _resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Casts the char + short sum to byte, keeping its low 8 bits: a negative sum such as 65 +
        /// (-70) = -5 wraps to 251, and a sum of 256 wraps to 0.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var res3NullVal = _resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Produces char results from char + short. The int sum is cast to char, so a negative sum
        /// like 10 + (-20) = -10 becomes 65526, and only sums in 0..65535 keep their value.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var res3NullVal = _resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    // Each column is checked only against its own sentinel; col1 is never compared
                    // with the short sentinel, nor col2 with the char one.
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Writes char + short into a double array: the addition is done in int and then widened,
        /// so 65 + (-3) = 62 gives exactly 62.0, and every possible sum is representable.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                // The double sentinel is only assigned, never compared, so whatever value the
                // result column uses is copied as is.
                var res3NullVal = _resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Float variant of the char + short sum. The int result converts implicitly, and since
        /// every sum lies within -32768..98302, far below 2^24, it is represented exactly, e.g.
        /// 1000 + 234 = 1234.0f.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var res3NullVal = _resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Sends char + short sums to a decimal array. The explicit cast converts the int sum
        /// exactly, so 65535 + 32767 is stored as 98302m.
        /// </summary>
        internal override void Op(char[] col1, short[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.shortValue : (short)0;
                var res3NullVal = _resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// First of the char + sbyte overloads: the pair is promoted to int and widened implicitly
        /// to long, so 65 + (-128) is stored as -63L; sums span -128..65662.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                // The second column's sentinel is read as sbyteValue to match col2; a column
                // without nulls keeps the unused placeholder 0.
                var c2NullVal = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var res3NullVal = _resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// An int result for char + sbyte needs no conversion because C# already evaluates the sum
        /// in int; e.g. 0 + (-5) = -5, and the largest sum, 65535 + 127, is 65662.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var res3NullVal = _resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Narrows char + sbyte to short. Sums up to 32767 pass unchanged and larger ones wrap,
        /// e.g. 65535 + 127 = 65662 becomes 126 after the high 16 bits are dropped.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var res3NullVal = _resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// The sbyte operand and the result are both 8-bit, but the char side can push the int sum
        /// far outside -128..127; 200 + (-50) = 150 is cast to -106.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var res3NullVal = _resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    // A null on either side skips the cast path and writes the sentinel instead.
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Byte result for char + sbyte: the low 8 bits of the int sum are kept, so 0 + (-1) = -1
        /// stores 255 and 300 + (-44) = 256 stores 0.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var res3NullVal = _resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Char result for char + sbyte: a sum such as 5 + (-10) = -5 is cast to 65531, while any
        /// sum from 0 to 65535 is stored as the same code unit value.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var res3NullVal = _resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Double result for char + sbyte. The int sum, at most 65662, converts exactly, so 97 +
        /// (-1) = 96 becomes 96.0.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var res3NullVal = _resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    // Row i is written on both branches, so every index below the point of
                    // cancellation holds either a sum or the sentinel.
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Float result for char + sbyte. Sums stay within -128..65662, which a float holds
        /// exactly.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var res3NullVal = _resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Decimal result for char + sbyte. The explicit cast of the int sum is exact, e.g. 10 +
        /// (-128) = -118m.
        /// </summary>
        internal override void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                var res3NullVal = _resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Long result for char + byte. Both operands are unsigned, so every sum lies in 0..65790
        /// and widens to long unchanged.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                // The comparison is on byte values promoted to int, e.g. a sentinel of 255 flags
                // only col2 entries equal to 255.
                var c2NullVal = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var res3NullVal = _resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Int result for char + byte: the promoted sum is stored directly, e.g. 65 + 255 = 320.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var res3NullVal = _resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Short result for char + byte. Sums above 32767 wrap, so the maximum 65535 + 255 = 65790
        /// becomes 254 (65790 - 65536).
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var res3NullVal = _resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Sbyte result for char + byte: 65 + 100 = 165 is stored as -91 after the low 8 bits are
        /// kept. Since both inputs are non-negative, only sums up to 127 are unchanged.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var res3NullVal = _resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Byte result for char + byte: 200 + 100 = 300 wraps to 44, because only the low 8 bits of
        /// the int sum are kept.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var res3NullVal = _resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Char result for char + byte. Sums over 65535 wrap around, so 65535 + 1 = 65536 becomes 0
        /// and 65500 + 100 becomes 64.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var res3NullVal = _resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Double result for char + byte. The non-negative int sum converts exactly, e.g. 1 + 2 =
        /// 3.0.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var res3NullVal = _resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Float result for char + byte. With sums capped at 65790, the conversion from int is
        /// exact.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var res3NullVal = _resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Decimal result for char + byte: 300 + 255 = 555 becomes 555m through an exact
        /// int-to-decimal cast.
        /// </summary>
        internal override void Op(char[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.byteValue : (byte)0;
                var res3NullVal = _resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// First char + char overload: both operands promote to int, giving sums in 0..131070 that
        /// widen to long unchanged.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                // Each column carries its own char sentinel. The two may differ, and each is
                // tested only against its own array.
                var c2NullVal = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var res3NullVal = _resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Int result for char + char: 'A' (65) + 'B' (66) = 131 is stored directly with no cast.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var res3NullVal = _resultColumn.NullValue.intValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Short result for char + char: 40000 + 40000 = 80000 is cast to 14464 once the high 16
        /// bits are dropped; sums up to 32767 are kept.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var res3NullVal = _resultColumn.NullValue.shortValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    // Both flags can be true at once. The || stops at the first matching column,
                    // and a match on either side yields the sentinel.
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Sbyte result for char + char: 65 + 65 = 130 becomes -126, since any sum above 127 wraps
        /// in the cast.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var res3NullVal = _resultColumn.NullValue.sbyteValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Byte result for char + char: 128 + 128 = 256 stores 0, the low 8 bits of the sum.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var res3NullVal = _resultColumn.NullValue.byteValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Char result for char + char. The sum is formed in int and cast back, so 65535 + 2 =
        /// 65537 wraps to 1.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var res3NullVal = _resultColumn.NullValue.charValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (char)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (char)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Double result for char + char. Every sum up to 131070 converts exactly.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var res3NullVal = _resultColumn.NullValue.doubleValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Float result for char + char. 131070 is below 2^24, so every sum is exact in float.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var res3NullVal = _resultColumn.NullValue.floatValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = col1[i] + col2[i];
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] + col2[i];
            }
        }
        /// <summary>
        /// Decimal result for char + char. The int sum is cast exactly, e.g. 100 + 200 = 300m.
        /// </summary>
        internal override void Op(char[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                var c2NullVal = c2Null ? _columns[1].NullValue.charValue : (char)0;
                var res3NullVal = _resultColumn.NullValue.decimalValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (decimal)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Adds char and double into a long array. The char is widened to double and the double sum
        /// is cast to long, truncating toward zero, so 65 + 2.9 = 67.9 stores 67 and 65 + (-70.5) =
        /// -5.5 stores -5.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                var c1Null = _columns[0].AllowNull;
                var c2Null = _columns[1].AllowNull;
                var c1NullVal = c1Null ? _columns[0].NullValue.charValue : (char)0;
                // The double sentinel is matched with ==, which treats 0.0 and -0.0 as equal, so
                // either zero matches a zero sentinel.
                var c2NullVal = c2Null ? _columns[1].NullValue.doubleValue : (double)0;
                var res3NullVal = _resultColumn.NullValue.longValue;
                int i = 0;
                while (i < count && !_cancelled)
                {
                    // The double sentinel is tested before any arithmetic, so a null row never
                    // reaches the long cast.
                    if ((c1Null && c1NullVal == col1[i]) || (c2Null && c2NullVal == col2[i]))
                        res[i] = res3NullVal;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                    i++;
                }
            }
            else
            {
                // The fast path applies the same truncating cast to every pair.
                for (int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] + col2[i]);
            }
        }
    }
}
