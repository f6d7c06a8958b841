/*
 * Adds a float column element by element to a second column of sbyte, byte, char, double, float or
 * decimal values, and stores each sum in a result array of a chosen numeric or char type after a
 * C# cast. Every Op override takes the two input arrays, the result array and a row count, and
 * processes indexes 0 to count-1 with the same two-path shape. When _allowNull is set, it reads
 * once each input column's AllowNull flag and NullValue sentinel from _columns[0] and _columns[1],
 * plus the result sentinel from _resultColumn. It then writes that result sentinel for any row
 * where either input equals its own sentinel. Otherwise it adds every row without checks, and the
 * compile-time element types of the three arrays decide which override runs.
 */
using System.Reflection;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class AdditionBinary :BinaryOperation
    {
        /// <summary>
        /// Float plus sbyte into sbyte. The sbyte is promoted to float, the sum is computed in
        /// float, and the cast truncates toward zero: 2.75f + 3 = 5.75 stores 5, and -1.5f + -2 =
        /// -3.5 stores -3. Only indexes below count are written. Each array must be at least count
        /// long or the loop throws IndexOutOfRangeException, and a count of zero or less writes
        /// nothing.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
        {
        
            // _allowNull selects the checked path. When it is false no sentinel is read at all and
            // every row receives the plain sum, so the inputs are then handled as if they had no
            // null rows.
            if (_allowNull)
            {
                // The flags and sentinels are copied into locals once, outside the loop, so each
                // row costs only comparisons on locals rather than lookups through _columns.
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                // The 0 placeholder for a column that disallows null is never compared, because
                // the flag is tested first with && in the row test below.
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                // The (sbyte) cast gives both branches the sbyte type; with a bare 0 the
                // conditional would be typed int and could not be assigned to the sbyte local.
                sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                // The result sentinel is read through the NullValue member that matches the result
                // array's element type, here the sbyte one.
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                
                // Each res[i] depends only on col1[i] and col2[i], so rows are handled
                // independently and in index order.
                for (int i = 0; i < count; ++i)
                {
                    // Null propagates: if either input equals its column's sentinel, the row gets
                    // the result sentinel whatever the other operand holds. The test is by value,
                    // so a real datum equal to the sentinel also counts as null. For example, with
                    // col2's sentinel set to -128, a row holding col2 = -128 yields resNullValue
                    // even when col1 is 7.5.
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                // Uses the same conversion as the checked path, with no sentinel tests on any row.
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus sbyte into byte. The float sum is truncated toward zero by the cast, so
        /// 200.9f + 10 = 210.9 stores 210.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                // Without the null path, a sentinel value in either input is added like any other
                // number.
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus sbyte into char. The float sum is first cast to ushort, which truncates
        /// toward zero, and that code unit becomes the char: 0.5f + 65 = 65.5 stores code 65, 'A'.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                char resNullValue = _resultColumn.NullValue.charValue;
                
                for (int i = 0; i < count; ++i)
                {
                    // Null rows receive the char sentinel from _resultColumn, just as the numeric
                    // overrides write their typed sentinels.
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(ushort)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus sbyte into double. The addition happens in float and only the finished sum is
        /// widened, so float rounding is kept: 0.1f + 1 stores 1.10000002384185791015625 rather
        /// than 1.1.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;
                
                for (int i = 0; i < count; ++i)
                {
                    // No cast appears on the sum because float converts to double implicitly.
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus sbyte into float. The sum is already float, so the (float) cast changes
        /// nothing; 0.5f + -3 stores -2.5.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                float resNullValue = _resultColumn.NullValue.floatValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus sbyte into decimal. The float sum is converted to decimal, which keeps at
        /// most seven significant digits, so 0.1f + 1, held in float as 1.10000002384..., stores
        /// 1.1m.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                
                for (int i = 0; i < count; ++i)
                {
                    // The (float) cast before (decimal) restates the sum's type, so the value
                    // reaching decimal is the float sum and not a wider one.
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(float)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (decimal)(float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus byte into long. The byte is promoted to float and the sum is truncated, so
        /// 1.5f + 255 = 256.5 stores 256.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, long[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                // The (byte) cast gives both conditional branches the byte type, which the byte
                // local requires.
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                long resNullValue = _resultColumn.NullValue.longValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus byte into int. Float's 24-bit significand limits exactness, so 16777216f + 1
        /// = 16777217 rounds back to 16777216 in float, and 16777216 is stored.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, int[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                int resNullValue = _resultColumn.NullValue.intValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus byte into short. Truncation is toward zero for negative sums too, so -0.9f +
        /// 0 = -0.9 stores 0 rather than -1.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, short[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                short resNullValue = _resultColumn.NullValue.shortValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus byte into sbyte: 100.5f + 20 = 120.5 truncates to 120.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus byte into byte: 0.99f + 9 = 9.99 stores 9, because the cast drops the
        /// fraction and does not round.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus byte into char: 32f + 65 = 97 passes through ushort and stores code 97, 'a'.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, char[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                char resNullValue = _resultColumn.NullValue.charValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(ushort)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus byte into double. The float addition can absorb small col1 values before
        /// widening, so 1e-8f + 1 rounds to exactly 1 in float and stores 1.0.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, double[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus byte into float: 0.25f + 4 stores 4.25, since the cast is a no-op on a float
        /// sum.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, float[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                float resNullValue = _resultColumn.NullValue.floatValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus byte into decimal: 2.5f + 1 = 3.5 is exact in float and stores 3.5m.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(float)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (decimal)(float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus char into long. The char enters the sum as its UTF-16 code unit, so 0.25f +
        /// 'A' = 0.25 + 65 = 65.25 stores 65.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, long[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                // For char columns the sentinel is itself a char, and (char)0 gives both
                // conditional branches the char type.
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                long resNullValue = _resultColumn.NullValue.longValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus char into int: 1000.5f + '0' (code 48) = 1048.5 stores 1048.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, int[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                int resNullValue = _resultColumn.NullValue.intValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus char into short: -100f + 'd' (code 100) = 0 stores 0.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, short[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                short resNullValue = _resultColumn.NullValue.shortValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus char into sbyte: 0.5f + '!' (code 33) = 33.5 stores 33.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus char into byte: 5.9f + 'z' (code 122) = 127.9 stores 127.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, byte[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus char into char. The sum passes through ushort, so 1f + 'a' (code 97) = 98
        /// stores 'b'.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, char[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                char resNullValue = _resultColumn.NullValue.charValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(ushort)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus char into double: 0.5f + 'A' = 65.5 is exact in float and widens unchanged to
        /// 65.5.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, double[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus char into float: 0.75f + 'B' (code 66) stores 66.75.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, float[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                float resNullValue = _resultColumn.NullValue.floatValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus char into decimal. 0.1f + 'A' is held in float as about 65.0999985, and the
        /// seven-digit decimal conversion stores 65.1m.
        /// </summary>
        internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(float)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (decimal)(float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus double into long. Here col1 is widened to double and the sum is done in
        /// double before truncation, so 0.5f + 2.75 = 3.25 stores 3.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, long[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                long resNullValue = _resultColumn.NullValue.longValue;
                
                for (int i = 0; i < count; ++i)
                {
                    // Each column is compared against its own sentinel in its own type, col1 in
                    // float and col2 in double.
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus double into int. Col1 keeps its float inaccuracy after widening, so 0.1f +
        /// 0.9 is about 1.0000000015 in double and stores 1, while 0.1f + 0.8 is about 0.9000000015
        /// and stores 0.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, int[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                int resNullValue = _resultColumn.NullValue.intValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus double into short: -2.5f + 1.0 = -1.5 truncates toward zero to -1.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, short[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                short resNullValue = _resultColumn.NullValue.shortValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus double into sbyte: 3f + 4.5 = 7.5 stores 7.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus double into byte: 250f + 5.99 = 255.99 stores 255.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, byte[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                byte resNullValue = _resultColumn.NullValue.byteValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus double into char. The double sum is truncated to ushort, so 64f + 1.5 = 65.5
        /// stores code 65, 'A'.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, char[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                char resNullValue = _resultColumn.NullValue.charValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(ushort)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus double into double. The sum is already double, but col1's float value is
        /// widened exactly as stored, so 0.1f + 0.2 stores about 0.30000000149011612 rather than
        /// 0.3.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, double[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                double resNullValue = _resultColumn.NullValue.doubleValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (double)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (double)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus double into float. The double sum is rounded to the nearest float, so 1f +
        /// 1e-10 stores exactly 1f.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, float[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                float resNullValue = _resultColumn.NullValue.floatValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus double into decimal. The double sum is converted to decimal, which keeps at
        /// most fifteen significant digits, so 0.1f + 0.2 stores 0.300000001490116m.
        /// </summary>
        internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                double col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(double)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (decimal)(double)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus float into long. Both operands stay float, so 1.5f + 1.5f = 3 stores 3.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, long[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                // Both sentinels are float, and each column is tested only against its own.
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                long resNullValue = _resultColumn.NullValue.longValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus float into int: 0.1f + 0.2f rounds in float to about 0.3000000119 and
        /// truncates to 0.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, int[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                int resNullValue = _resultColumn.NullValue.intValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (int)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (int)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus float into short: 32767f + 0.5f = 32767.5 is exact in float and stores 32767.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, short[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                short resNullValue = _resultColumn.NullValue.shortValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (short)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (short)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus float into sbyte: -0.5f + -0.5f = -1 stores -1.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                sbyte resNullValue = _resultColumn.NullValue.sbyteValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (sbyte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (sbyte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus float into byte: 127.5f + 127.5f = 255 stores 255.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, byte[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                byte resNullValue = _resultColumn.NullValue.byteValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (byte)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (byte)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus float into char: 48f + 9f = 57 becomes code 57, '9'.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, char[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                char resNullValue = _resultColumn.NullValue.charValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (char)(ushort)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (char)(ushort)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus float into double. Rounding happens in float first, so 0.1f + 0.2f widens to
        /// 0.30000001192092896.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, double[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                double resNullValue = _resultColumn.NullValue.doubleValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus float into float. The cast is a no-op, so 0.1f + 0.2f stores the float
        /// nearest 0.30000001192.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, float[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                float resNullValue = _resultColumn.NullValue.floatValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (float)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus float into decimal: 0.1f + 0.2f, about 0.3000000119 in float, becomes 0.3m
        /// under the seven-digit conversion.
        /// </summary>
        internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                float col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
                decimal resNullValue = _resultColumn.NullValue.decimalValue;
                
                for (int i = 0; i < count; ++i)
                {
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (decimal)(float)(col1[i] + col2[i]);
                }
            }
            else 
            {
                for (int i = 0; i < count; ++i)
                    res[i] = (decimal)(float)(col1[i] + col2[i]);
            }
        }
        /// <summary>
        /// Float plus decimal into long. Col2 is converted to float first, so its digits beyond
        /// float precision are lost before the addition: with col1 = 0 and col2 = 123456789.5m, the
        /// float is 123456792 and 123456792 is stored. The repeated (float) cast gives the same
        /// result as a single one.
        /// </summary>
        internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
        {
        
            if (_allowNull)
            {
                bool  col1AllowNull = _columns[0].AllowNull, col2AllowNull = _columns[1].AllowNull;
                float col1NullValue = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
                decimal col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                long resNullValue = _resultColumn.NullValue.longValue;
                
                for (int i = 0; i < count; ++i)
                {
                    // The sentinel test compares col2 as an exact decimal before any conversion;
                    // only the sum path goes through float.
                    if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
                        res[i] = resNullValue;
                    else
                        res[i] = (long)(col1[i] + (float)(float)col2[i]);
                }
            }
            else 
            {
                // In the unchecked path col2 likewise passes through float before the add, so
                // results match the checked path on rows that are not null.
                for (int i = 0; i < count; ++i)
                    res[i] = (long)(col1[i] + (float)(float)col2[i]);
            }
        }
    }
}
