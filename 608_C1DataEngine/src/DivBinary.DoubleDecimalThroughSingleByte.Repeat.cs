/*
 * Divides two column arrays element by element into a result array, with one Op override for each
 * combination of left, right and result element types. The overrides here cover a double left with
 * a decimal right, and a float left with a long, int, short, sbyte or byte right. Each override
 * reads only the first count entries of the inputs and writes the same positions of res. When
 * _allowNull is set, a row whose operand equals its own column's NullValue sentinel, in a column
 * whose AllowNull is true, receives the result column's NullValue instead of a quotient; otherwise
 * every row is divided. Every loop tests _cancelled before each row, so a cancellation leaves the
 * later entries of res as they were.
 */
using System.Reflection; 

namespace C1.DataEngine
{
    /// <summary>Divide binary operation on two columns.</summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class DivBinary: BinaryOperation
    {
        /// <summary>
        /// The decimal divisor is converted to double, so the division runs in double. For example,
        /// 7.5 / 2m gives 3.75, which the sbyte cast truncates toward zero to 3, and -7.5 / 2m
        /// gives -3. The null sentinels are read once, before the loop. value1 and value2 fall back
        /// to 0 for a column that disallows nulls, but allow1 and allow2 keep that 0 from ever
        /// matching.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, sbyte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; double value1 = (allow1 ? _columns[0].NullValue.doubleValue : 0); decimal value2 = (allow2 ? _columns[1].NullValue.decimalValue : (decimal)0); sbyte nullValue = _resultColumn.NullValue.sbyteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (sbyte)(col1[i] / (double)(double)col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / (double)(double)col2[i]);}

        /// <summary>
        /// Uses the same double division as the sbyte case, then a cast to byte that drops the
        /// fraction: 255.9 / 1m stores 255. A quotient below 0 or above 255 lies outside byte. C#
        /// leaves the result of such a conversion from double unspecified in an unchecked context
        /// and throws OverflowException in a checked one.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, byte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; double value1 = (allow1 ? _columns[0].NullValue.doubleValue : 0); decimal value2 = (allow2 ? _columns[1].NullValue.decimalValue : (decimal)0); byte nullValue = _resultColumn.NullValue.byteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (byte)(col1[i] / (double)(double)col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / (double)(double)col2[i]);}

        /// <summary>
        /// The quotient is truncated to ushort before it becomes a char, so the stored character is
        /// the code unit of the integer part: 65.4 / 1m gives 65.4, then 65, then 'A'. The two null
        /// tests are joined with ||, so the right operand is not examined once the left one already
        /// matches its sentinel.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, char[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; double value1 = (allow1 ? _columns[0].NullValue.doubleValue : 0); decimal value2 = (allow2 ? _columns[1].NullValue.decimalValue : (decimal)0); char nullValue = _resultColumn.NullValue.charValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (char)(ushort)(col1[i] / (double)(double)col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] / (double)(double)col2[i]);}

        /// <summary>
        /// The outer double cast is an identity, so the quotient is stored at full double
        /// precision. Because the division runs in double rather than decimal, a zero divisor does
        /// not throw: 1 / 0m stores positive infinity and 0 / 0m stores NaN.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, double[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; double value1 = (allow1 ? _columns[0].NullValue.doubleValue : 0); decimal value2 = (allow2 ? _columns[1].NullValue.decimalValue : (decimal)0); double nullValue = _resultColumn.NullValue.doubleValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (double)(col1[i] / (double)(double)col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (double)(col1[i] / (double)(double)col2[i]);}

        /// <summary>
        /// The quotient is computed in double and only then rounded to float, so 1 / 3m stores the
        /// float nearest to one third, 0.33333334f. When _allowNull is false, the sentinels are
        /// never read, and any sentinel values in the inputs are divided like ordinary numbers.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, float[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; double value1 = (allow1 ? _columns[0].NullValue.doubleValue : 0); decimal value2 = (allow2 ? _columns[1].NullValue.decimalValue : (decimal)0); float nullValue = _resultColumn.NullValue.floatValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (float)(col1[i] / (double)(double)col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / (double)(double)col2[i]);}

        /// <summary>
        /// The double quotient is converted back to decimal, so the result carries double rounding
        /// rather than decimal's own precision. A zero divisor yields infinity or NaN, and
        /// converting either one to decimal throws OverflowException. Rows before the failing one
        /// are already written, and later rows are left untouched.
        /// </summary>
        internal override void Op(double[] col1, decimal[] col2, decimal[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; double value1 = (allow1 ? _columns[0].NullValue.doubleValue : 0); decimal value2 = (allow2 ? _columns[1].NullValue.decimalValue : (decimal)0); decimal nullValue = _resultColumn.NullValue.decimalValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (decimal)(col1[i] / (double)(double)col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] / (double)(double)col2[i]);}

        /// <summary>
        /// The long divisor is converted implicitly to float, so the division runs in float, not
        /// double; a divisor of 16777217 is first rounded to 16777216. For example, 10f / 4L gives
        /// 2.5f, which the long cast truncates to 2. The right-hand null test compares longs, so
        /// sentinel matching is exact even where the division is not.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, long[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); long value2 = (allow2 ? _columns[1].NullValue.longValue : 0); long nullValue = _resultColumn.NullValue.longValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (long)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] / col2[i]);}
        /// <summary>
        /// Float division is followed by truncation toward zero: 7f / 2L gives 3.5f and stores 3,
        /// while -7f / 2L stores -3. value1 is compared with col1[i] as floats, so a sentinel of 0
        /// also matches -0.0f, because IEEE comparison treats the two zeros as equal.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, int[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); long value2 = (allow2 ? _columns[1].NullValue.longValue : 0); int nullValue = _resultColumn.NullValue.intValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (int)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] / col2[i]);}
        /// <summary>
        /// The float quotient is truncated to short, whose range is -32768 to 32767. A quotient
        /// such as 100000f / 2L = 50000 lies outside that range. Its stored value then follows C#'s
        /// rules for out-of-range float-to-integer conversions: unspecified when unchecked,
        /// OverflowException when checked.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, short[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); long value2 = (allow2 ? _columns[1].NullValue.longValue : 0); short nullValue = _resultColumn.NullValue.shortValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (short)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] / col2[i]);}
        /// <summary>
        /// Only truncated quotients from -128 to 127 convert to sbyte by value; 127.9f / 1L stores
        /// 127. The result column's sentinel is fetched once as sbyteValue and copied into every
        /// null row.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, sbyte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); long value2 = (allow2 ? _columns[1].NullValue.longValue : 0); sbyte nullValue = _resultColumn.NullValue.sbyteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (sbyte)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / col2[i]);}
        /// <summary>
        /// For example, 3f / 2L gives 1.5f and stores 1. If _allowNull is set but neither column
        /// allows nulls, allow1 and allow2 are both false, so the null test never matches and every
        /// row is divided, just as in the plain loop.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, byte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); long value2 = (allow2 ? _columns[1].NullValue.longValue : 0); byte nullValue = _resultColumn.NullValue.byteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (byte)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / col2[i]);}
        /// <summary>
        /// The float quotient is truncated to ushort and then taken as a char code: 195f / 3L gives
        /// 65 and stores 'A'. All three arrays need at least count entries. A shorter array throws
        /// IndexOutOfRangeException at its first missing row, after the earlier rows have been
        /// written.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, char[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); long value2 = (allow2 ? _columns[1].NullValue.longValue : 0); char nullValue = _resultColumn.NullValue.charValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (char)(ushort)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] / col2[i]);}
        /// <summary>
        /// No cast appears because the float quotient widens implicitly to double, but the division
        /// itself is done in float. So 1f / 3L stores 0.3333333432674408 rather than the double
        /// 0.3333333333333333.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, double[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); long value2 = (allow2 ? _columns[1].NullValue.longValue : 0); double nullValue = _resultColumn.NullValue.doubleValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = col1[i] / col2[i];}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] / col2[i];}
        /// <summary>
        /// The float cast is an identity. Float division by zero does not throw: 1f / 0L stores
        /// positive infinity, -1f / 0L stores negative infinity and 0f / 0L stores NaN.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, float[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); long value2 = (allow2 ? _columns[1].NullValue.longValue : 0); float nullValue = _resultColumn.NullValue.floatValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (float)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / col2[i]);}
        /// <summary>
        /// The float quotient converts to decimal. Infinity or NaN from a zero divisor makes that
        /// conversion throw OverflowException, as does any magnitude beyond decimal's range of
        /// about 7.9e28.
        /// </summary>
        internal override void Op(float[] col1, long[] col2, decimal[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); long value2 = (allow2 ? _columns[1].NullValue.longValue : 0); decimal nullValue = _resultColumn.NullValue.decimalValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (decimal)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] / col2[i]);}
        /// <summary>
        /// The int divisor is converted to float, so a divisor larger than 16777216 in magnitude
        /// can lose its low bits; 16777217 becomes 16777216f. For example, 9f / 2 gives 4.5f and
        /// stores 4.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, long[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); int value2 = (allow2 ? _columns[1].NullValue.intValue : 0); long nullValue = _resultColumn.NullValue.longValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (long)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] / col2[i]);}
        /// <summary>
        /// Truncation goes toward zero, not down: -9f / 2 gives -4.5f and stores -4, not -5.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, int[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); int value2 = (allow2 ? _columns[1].NullValue.intValue : 0); int nullValue = _resultColumn.NullValue.intValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (int)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] / col2[i]);}
        /// <summary>
        /// A null row stores the result column's shortValue sentinel rather than anything derived
        /// from the operands. So a null on either side, or on both, produces the same stored short.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, short[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); int value2 = (allow2 ? _columns[1].NullValue.intValue : 0); short nullValue = _resultColumn.NullValue.shortValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (short)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] / col2[i]);}
        /// <summary>
        /// The float quotient is truncated to sbyte: 255f / 2 gives 127.5f and stores 127, the
        /// sbyte maximum.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, sbyte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); int value2 = (allow2 ? _columns[1].NullValue.intValue : 0); sbyte nullValue = _resultColumn.NullValue.sbyteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (sbyte)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / col2[i]);}
        /// <summary>
        /// If _cancelled becomes true between rows, the loop exits at the next check. Entries from
        /// that index up to count - 1 keep whatever res held before the call.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, byte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); int value2 = (allow2 ? _columns[1].NullValue.intValue : 0); byte nullValue = _resultColumn.NullValue.byteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (byte)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / col2[i]);}
        /// <summary>
        /// For example, 97f / 1 gives 97 and stores 'a'. The right-hand null test compares the int
        /// sentinel with col2[i] exactly, before any conversion to float.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, char[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); int value2 = (allow2 ? _columns[1].NullValue.intValue : 0); char nullValue = _resultColumn.NullValue.charValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (char)(ushort)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] / col2[i]);}
        /// <summary>
        /// The quotient is a float widened to double, so its precision is float's: 1f / 10 stores
        /// 0.10000000149011612, not 0.1.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, double[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); int value2 = (allow2 ? _columns[1].NullValue.intValue : 0); double nullValue = _resultColumn.NullValue.doubleValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = col1[i] / col2[i];}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] / col2[i];}
        /// <summary>
        /// 0f / 0 stores NaN. A NaN sentinel never compares equal to anything, NaN included, so a
        /// row holding it would not take the null branch and would be divided instead.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, float[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); int value2 = (allow2 ? _columns[1].NullValue.intValue : 0); float nullValue = _resultColumn.NullValue.floatValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (float)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / col2[i]);}
        /// <summary>
        /// 1f / 4 gives 0.25f, which converts to 0.25m exactly. A zero divisor gives infinity or
        /// NaN, and the decimal conversion then throws OverflowException.
        /// </summary>
        internal override void Op(float[] col1, int[] col2, decimal[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); int value2 = (allow2 ? _columns[1].NullValue.intValue : 0); decimal nullValue = _resultColumn.NullValue.decimalValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (decimal)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] / col2[i]);}
        /// <summary>
        /// Every short converts to float exactly, since it fits in float's 24-bit significand, so
        /// only the division itself rounds. For example, 1000f / 8 stores 125.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, long[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); short value2 = (allow2 ? _columns[1].NullValue.shortValue : (short)0); long nullValue = _resultColumn.NullValue.longValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (long)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] / col2[i]);}
        /// <summary>
        /// For example, 32767f / -1 gives -32767f and stores -32767. The left-hand sentinel is
        /// compared as a float and the right-hand one as a short.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, int[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); short value2 = (allow2 ? _columns[1].NullValue.shortValue : (short)0); int nullValue = _resultColumn.NullValue.intValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (int)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] / col2[i]);}
        /// <summary>
        /// Even though the divisor and the result are both short, the quotient is still computed in
        /// float before truncation: 7f / 2 gives 3.5f and stores 3.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, short[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); short value2 = (allow2 ? _columns[1].NullValue.shortValue : (short)0); short nullValue = _resultColumn.NullValue.shortValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (short)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] / col2[i]);}
        /// <summary>
        /// 300f / 2 gives 150, which exceeds the sbyte maximum of 127. Only quotients that truncate
        /// into -128 to 127 are stored by value.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, sbyte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); short value2 = (allow2 ? _columns[1].NullValue.shortValue : (short)0); sbyte nullValue = _resultColumn.NullValue.sbyteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (sbyte)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / col2[i]);}
        /// <summary>
        /// 5f / 2 gives 2.5f and stores 2. A negative quotient is outside byte's range of 0 to 255.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, byte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); short value2 = (allow2 ? _columns[1].NullValue.shortValue : (short)0); byte nullValue = _resultColumn.NullValue.byteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (byte)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / col2[i]);}
        /// <summary>
        /// 130f / 2 gives 65 and stores 'A' after passing through ushort.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, char[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); short value2 = (allow2 ? _columns[1].NullValue.shortValue : (short)0); char nullValue = _resultColumn.NullValue.charValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (char)(ushort)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] / col2[i]);}
        /// <summary>
        /// A zero short divisor gives infinity or NaN, not DivideByZeroException. The divisor is
        /// converted to float before dividing, so integer division never takes place.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, double[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); short value2 = (allow2 ? _columns[1].NullValue.shortValue : (short)0); double nullValue = _resultColumn.NullValue.doubleValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = col1[i] / col2[i];}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] / col2[i];}
        /// <summary>
        /// The float cast is an identity. 1f / 3 stores 0.33333334f.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, float[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); short value2 = (allow2 ? _columns[1].NullValue.shortValue : (short)0); float nullValue = _resultColumn.NullValue.floatValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (float)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / col2[i]);}
        /// <summary>
        /// 3f / 4 gives 0.75f and stores 0.75m. Infinite or NaN quotients throw OverflowException
        /// during the decimal conversion.
        /// </summary>
        internal override void Op(float[] col1, short[] col2, decimal[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); short value2 = (allow2 ? _columns[1].NullValue.shortValue : (short)0); decimal nullValue = _resultColumn.NullValue.decimalValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (decimal)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] / col2[i]);}
        /// <summary>
        /// Every sbyte converts to float exactly, and a negative divisor flips the sign: 9f / -2
        /// gives -4.5f and stores -4.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, long[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); sbyte value2 = (allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0); long nullValue = _resultColumn.NullValue.longValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (long)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] / col2[i]);}
        /// <summary>
        /// -1f / -1 gives 1f and stores 1. The right-hand null test compares the sbyteValue
        /// sentinel with col2[i].
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, int[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); sbyte value2 = (allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0); int nullValue = _resultColumn.NullValue.intValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (int)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (int)(col1[i] / col2[i]);}
        /// <summary>
        /// 1000f / 3 gives about 333.33f and stores 333.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, short[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); sbyte value2 = (allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0); short nullValue = _resultColumn.NullValue.shortValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (short)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (short)(col1[i] / col2[i]);}
        /// <summary>
        /// 127f / -1 stores -127. -128f / -1 gives 128, which is outside sbyte's range.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); sbyte value2 = (allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0); sbyte nullValue = _resultColumn.NullValue.sbyteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (sbyte)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (sbyte)(col1[i] / col2[i]);}
        /// <summary>
        /// 200f / 2 gives 100 and stores 100. Negative divisors make positive dividends produce
        /// negative quotients, which are outside byte.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); sbyte value2 = (allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0); byte nullValue = _resultColumn.NullValue.byteValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (byte)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (byte)(col1[i] / col2[i]);}
        /// <summary>
        /// 66f / 1 stores 'B'. A null row stores charValue from the result column.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, char[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); sbyte value2 = (allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0); char nullValue = _resultColumn.NullValue.charValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (char)(ushort)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (char)(ushort)(col1[i] / col2[i]);}
        /// <summary>
        /// The float quotient widens to double with no explicit cast: 1f / 3 stores
        /// 0.3333333432674408.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, double[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); sbyte value2 = (allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0); double nullValue = _resultColumn.NullValue.doubleValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = col1[i] / col2[i];}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = col1[i] / col2[i];}
        /// <summary>
        /// The float cast is an identity. 0f / 0 stores NaN, and 1f / 0 stores positive infinity.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, float[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); sbyte value2 = (allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0); float nullValue = _resultColumn.NullValue.floatValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (float)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (float)(col1[i] / col2[i]);}
        /// <summary>
        /// 1f / 8 gives 0.125f and converts to 0.125m exactly. A zero divisor leads to
        /// OverflowException in the decimal conversion.
        /// </summary>
        internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); sbyte value2 = (allow2 ? _columns[1].NullValue.sbyteValue : (sbyte)0); decimal nullValue = _resultColumn.NullValue.decimalValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (decimal)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (decimal)(col1[i] / col2[i]);}
        /// <summary>
        /// A byte divisor ranges from 0 to 255 and converts to float exactly: 510f / 255 gives 2f
        /// and stores 2L. A zero divisor produces infinity or NaN, which the long cast cannot
        /// represent.
        /// </summary>
        internal override void Op(float[] col1, byte[] col2, long[] res, int count) {if(_allowNull) {bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull; float value1 = (allow1 ? _columns[0].NullValue.floatValue : 0); byte value2 = (allow2 ? _columns[1].NullValue.byteValue : (byte)0); long nullValue = _resultColumn.NullValue.longValue; for(int i = 0; i < count && !_cancelled; i++){if((allow1 && value1 == col1[i]) || (allow2 && value2 == col2[i])) res[i] = nullValue; else res[i] = (long)(col1[i] / col2[i]);}} else for(int i = 0; i < count && !_cancelled; i++) res[i] = (long)(col1[i] / col2[i]);}
    }
}
