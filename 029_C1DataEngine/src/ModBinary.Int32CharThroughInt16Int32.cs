/*
 * Computes the row-by-row remainder (%) of two typed column arrays into a result array, through
 * ModBinary overloads of Op that override BinaryOperation's. Shown here are int dividends with
 * char, double, float or decimal divisors, and short dividends with long or int divisors, each
 * paired with several result types. Each overload handles rows 0 to count - 1, with col1 matching
 * _columns[0] and col2 matching _columns[1]. When _allowNull is set, a row where either input
 * equals its column's NullValue gets _resultColumn.NullValue; otherwise it gets the remainder
 * converted to the result type. The overloads only read the shared fields _allowNull, _columns and
 * _resultColumn, so those must be set before any Op call.
 */
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ModBinary : BinaryOperation
    {
        /// <summary>
        /// Int dividend, char divisor, sbyte result. The char widens to its UTF-16 code unit as an
        /// int divisor, so 70 % 'A' is 70 % 65 = 5. A non-null row whose char is '\0' gives a
        /// divisor of 0, and int % 0 throws DivideByZeroException.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
        {
            // When the flag is clear, the else branch divides every row with no sentinel tests.
            // When it is set, each row is first compared against the input sentinels.
            if (_allowNull)
            {
                // The flags and sentinels are read once before the loop, so the per-row test
                // doesn't reach into _columns on every iteration.
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // A column that disallows nulls gets a placeholder sentinel of 0. It is never
                // compared, because the allowNull1 && test short-circuits first.
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Despite its name, this holds the result column's null value, which need not be
                // 0. It is written to every row where either input is null.
                sbyte zero = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count; ++r)
                {
                    // The null test runs before the %, so a null row never reaches the division
                    // even when a sentinel is 0. The int remainder takes the dividend's sign (-7 %
                    // 3 is -1) and is then narrowed to sbyte. In an unchecked context, 300 % 1000
                    // = 300 wraps to 44; under checked arithmetic it would throw
                    // OverflowException.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (sbyte)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (sbyte)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by char into byte. In an unchecked context, only the low 8 bits of the int remainder
        /// survive, so a negative remainder such as -7 % 3 = -1 is stored as 255.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, byte[] res, int count)
        {
            // The same two paths as the other overloads: per-row sentinel checks when nulls are
            // possible, plain division otherwise.
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // The byte null value of the result column is what null rows receive.
                byte zero = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count; ++r)
                {
                    // Either operand matching its sentinel is enough to make the row null; the two
                    // tests are joined by ||.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (byte)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (byte)(col1[r] % col2[r]);
        }

        internal override void Op(int[] col1, char[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Null rows receive the result column's char null value.
                char zero = _resultColumn.NullValue.charValue;
                for (int r = 0; r < count; ++r)
                {
                    // The remainder is computed in int before the cast, so the char divisor takes
                    // part as a number, not as a character.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (char)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (char)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by char into double. The int remainder converts to double exactly, because every int
        /// fits in a double.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Null rows receive the result column's double null value.
                double zero = _resultColumn.NullValue.doubleValue;
                for (int r = 0; r < count; ++r)
                {
                    // The % is integer arithmetic; only the finished remainder is widened, so 7 %
                    // 'A' stays exactly 7.0.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % col2[r];
        }

        /// <summary>
        /// Int by char into float. The remainder's magnitude is below the divisor, which is at most
        /// 65535, so the float holds it exactly.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Null rows receive the result column's float null value.
                float zero = _resultColumn.NullValue.floatValue;
                for (int r = 0; r < count; ++r)
                {
                    // The integer remainder is widened implicitly to float, with no rounding for
                    // the reason given above.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % col2[r];
        }

        /// <summary>
        /// Int by char into decimal. The int remainder converts to decimal without loss.
        /// </summary>
        internal override void Op(int[] col1, char[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                char nullValue2 = allowNull2 ? _columns[1].NullValue.charValue : '\0';
                // Null rows receive the result column's decimal null value.
                decimal zero = _resultColumn.NullValue.decimalValue;
                for (int r = 0; r < count; ++r)
                {
                    // The int result of % is implicitly converted to decimal on assignment.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % col2[r];
        }

        /// <summary>
        /// Int by double into long. col1 widens exactly to double, and % truncates the quotient, so
        /// 10 % 3.5 = 3.0 and 7 % 2.4 is about 2.2, which truncates to 2. A 0.0 divisor gives NaN
        /// rather than throwing, and NaN converted to long in an unchecked context yields an
        /// unspecified value.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                // The null test compares doubles exactly. Since NaN never equals anything, a NaN
                // sentinel would match no row.
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Null rows receive the result column's long null value.
                long zero = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count; ++r)
                {
                    // col1 is tested against an int sentinel and col2 against a double one, both
                    // before any division happens.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (long)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (long)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by double into int. The double remainder truncates toward zero, so -7 % 2.5 = -2.0
        /// becomes -2. The result magnitude never exceeds |col1|, so it stays within int range for
        /// finite divisors.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Null rows receive the result column's int null value.
                int zero = _resultColumn.NullValue.intValue;
                for (int r = 0; r < count; ++r)
                {
                    // A double remainder of NaN or infinity converts to an unspecified int in an
                    // unchecked context.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (int)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (int)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by double into short. The double remainder can reach any int magnitude, and when the
        /// truncated value lies outside short range an unchecked conversion gives an unspecified
        /// result.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Null rows receive the result column's short null value.
                short zero = _resultColumn.NullValue.shortValue;
                for (int r = 0; r < count; ++r)
                {
                    // The conversion truncates the fraction first, so 10 % 4.5 = 1.0 becomes 1.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (short)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (short)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by double into sbyte. Only truncated remainders from -128 to 127 convert to a
        /// defined value when unchecked.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Null rows receive the result column's sbyte null value.
                sbyte zero = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count; ++r)
                {
                    // Example: 300 % 1000.0 = 300.0 is outside sbyte range, so the stored value is
                    // unspecified when unchecked.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (sbyte)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (sbyte)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by double into byte. A negative remainder such as -1.5 truncates to -1, which is
        /// outside byte range, so the unchecked result is unspecified.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Null rows receive the result column's byte null value.
                byte zero = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count; ++r)
                {
                    // For non-negative remainders below 256 the fraction is simply dropped: 9 %
                    // 4.0 = 1.0 becomes 1.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (byte)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (byte)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by double into char. The double is converted to ushort first and then reinterpreted
        /// as the char with that code unit, so 70 % 100.0 = 70.0 yields 'F'.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Null rows receive the result column's char null value.
                char zero = _resultColumn.NullValue.charValue;
                for (int r = 0; r < count; ++r)
                {
                    // The ushort step truncates the fraction. Its result is unspecified in an
                    // unchecked context for negative or over-range remainders.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (char)(ushort)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (char)(ushort)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by double into double. The IEEE remainder is stored as is: 0.0 divisors give NaN,
        /// and a finite col1 % ±infinity returns col1 unchanged.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Null rows receive the result column's double null value.
                double zero = _resultColumn.NullValue.doubleValue;
                for (int r = 0; r < count; ++r)
                {
                    // No conversion is needed, because int % double already yields a double.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % col2[r];
        }

        /// <summary>
        /// Int by double into float. The double remainder is rounded to the nearest float, so
        /// 16777217 % 1e9 = 16777217.0 is stored as 16777216.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Null rows receive the result column's float null value.
                float zero = _resultColumn.NullValue.floatValue;
                for (int r = 0; r < count; ++r)
                {
                    // The % runs in double precision before the narrowing cast, so only the final
                    // rounding is lost.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (float)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (float)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by double into decimal. Converting a double to decimal throws OverflowException for
        /// NaN, infinity or values beyond decimal's range. A non-null row with a 0.0 divisor
        /// therefore throws here instead of storing NaN.
        /// </summary>
        internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
                // Null rows receive the result column's decimal null value.
                decimal zero = _resultColumn.NullValue.decimalValue;
                for (int r = 0; r < count; ++r)
                {
                    // Finite remainders are bounded by |col1|, well within decimal's range.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (decimal)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (decimal)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by float into long. The int is converted to float before %, losing precision above
        /// 2^24: 16777217 % 10f computes 16777216 % 10 = 6, not 7. A 0f divisor gives NaN, whose
        /// unchecked conversion to long is unspecified.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                // The float sentinel is compared exactly against each row's float value.
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // Null rows receive the result column's long null value.
                long zero = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count; ++r)
                {
                    // The dividend's sentinel test uses the original int, not its float-rounded
                    // form.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (long)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (long)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by float into int. The float remainder truncates toward zero, so -7 % 2.5f = -2
        /// becomes -2.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // Null rows receive the result column's int null value.
                int zero = _resultColumn.NullValue.intValue;
                for (int r = 0; r < count; ++r)
                {
                    // The rounding of large dividends described for the long overload applies here
                    // too.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (int)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (int)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by float into short. A truncated remainder outside short range converts to an
        /// unspecified value when unchecked.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // Null rows receive the result column's short null value.
                short zero = _resultColumn.NullValue.shortValue;
                for (int r = 0; r < count; ++r)
                {
                    // Example: 1000 % 300f = 100f becomes 100.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (short)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (short)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by float into sbyte. Only truncated remainders from -128 to 127 convert to a defined
        /// value when unchecked.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // Null rows receive the result column's sbyte null value.
                sbyte zero = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count; ++r)
                {
                    // Fractions are dropped before narrowing: 10 % 3.5f = 3f becomes 3.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (sbyte)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (sbyte)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by float into byte. Negative truncated remainders fall outside byte range, so their
        /// unchecked conversion is unspecified.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // Null rows receive the result column's byte null value.
                byte zero = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count; ++r)
                {
                    // Example: 9 % 4f = 1f becomes 1.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (byte)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (byte)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by float into char. Like the double overload, the float goes through ushort to fix
        /// the code unit, so 65 % 100f gives 'A'.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // Null rows receive the result column's char null value.
                char zero = _resultColumn.NullValue.charValue;
                for (int r = 0; r < count; ++r)
                {
                    // Negative or NaN remainders make the ushort conversion unspecified when
                    // unchecked.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (char)(ushort)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (char)(ushort)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by float into double. The remainder is computed in float and only then widened, so
        /// the float rounding of col1 is already baked in: the 16777217 % 10f example stores 6.0.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // Null rows receive the result column's double null value.
                double zero = _resultColumn.NullValue.doubleValue;
                for (int r = 0; r < count; ++r)
                {
                    // The float result widens to double implicitly, without further change.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % col2[r];
        }

        /// <summary>
        /// Int by float into float. The cast here has no effect, since int % float already produces
        /// a float.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // Null rows receive the result column's float null value.
                float zero = _resultColumn.NullValue.floatValue;
                for (int r = 0; r < count; ++r)
                {
                    // A 0f divisor leaves NaN in the result, with no exception.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (float)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (float)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by float into decimal. Converting float to decimal throws OverflowException for NaN
        /// or infinity, so a non-null 0f divisor throws here.
        /// </summary>
        internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
                // Null rows receive the result column's decimal null value.
                decimal zero = _resultColumn.NullValue.decimalValue;
                for (int r = 0; r < count; ++r)
                {
                    // Finite float remainders convert to decimal without overflow.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (decimal)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (decimal)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Int by decimal into long. col2 is truncated toward zero to an int before %, so 10 % 3.7m
        /// computes 10 % 3 = 1, not 2.6. A divisor between -1 and 1 truncates to 0 and throws
        /// DivideByZeroException, and one beyond int range makes the cast throw OverflowException.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                // The null test compares the untruncated decimal, so 3.7m and 3m differ for null
                // detection even though both divide as 3.
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
                // Null rows receive the result column's long null value.
                long zero = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count; ++r)
                {
                    // The int remainder widens to long implicitly.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % (int)col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % (int)col2[r];
        }

        /// <summary>
        /// Int by decimal into int. The remainder needs no narrowing, because int % int yields int.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
                // Null rows receive the result column's int null value.
                int zero = _resultColumn.NullValue.intValue;
                for (int r = 0; r < count; ++r)
                {
                    // Truncation of the divisor happens per row, after the sentinel test has
                    // passed.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % (int)col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % (int)col2[r];
        }

        /// <summary>
        /// Int by decimal into short. The int remainder can exceed short range (100000 % 200000 is
        /// 100000) and then wraps when unchecked.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
                // Null rows receive the result column's short null value.
                short zero = _resultColumn.NullValue.shortValue;
                for (int r = 0; r < count; ++r)
                {
                    // The remainder keeps the dividend's sign: -10 % 3.9m becomes -10 % 3 = -1.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (short)(col1[r] % (int)col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (short)(col1[r] % (int)col2[r]);
        }

        /// <summary>
        /// Int by decimal into sbyte. Remainders outside -128 to 127 wrap to their low 8 bits when
        /// unchecked.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
                // Null rows receive the result column's sbyte null value.
                sbyte zero = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count; ++r)
                {
                    // Example: 200 % 1000.5m becomes 200 % 1000 = 200, which wraps to -56.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (sbyte)(col1[r] % (int)col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (sbyte)(col1[r] % (int)col2[r]);
        }

        /// <summary>
        /// Int by decimal into byte. Negative remainders wrap when unchecked, so -5 % 7m = -5 is
        /// stored as 251.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
                // Null rows receive the result column's byte null value.
                byte zero = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count; ++r)
                {
                    // The decimal-to-int cast runs before %, so out-of-range divisors throw before
                    // any narrowing.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (byte)(col1[r] % (int)col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (byte)(col1[r] % (int)col2[r]);
        }

        /// <summary>
        /// Int by decimal into char. The int remainder is cast directly to char, keeping its low 16
        /// bits when unchecked.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
                // Null rows receive the result column's char null value.
                char zero = _resultColumn.NullValue.charValue;
                for (int r = 0; r < count; ++r)
                {
                    // Example: 70 % 100.9m becomes 70 % 100 = 70, stored as 'F'.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (char)(col1[r] % (int)col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (char)(col1[r] % (int)col2[r]);
        }

        /// <summary>
        /// Int by decimal into double. The integer remainder converts exactly to double.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
                // Null rows receive the result column's double null value.
                double zero = _resultColumn.NullValue.doubleValue;
                for (int r = 0; r < count; ++r)
                {
                    // No fractional part survives, because both operands are ints by the time %
                    // runs.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % (int)col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % (int)col2[r];
        }

        /// <summary>
        /// Int by decimal into float. Remainders above 2^24 in magnitude round: 16777217 %
        /// 20000000m gives 16777217, stored as 16777216f.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
                // Null rows receive the result column's float null value.
                float zero = _resultColumn.NullValue.floatValue;
                for (int r = 0; r < count; ++r)
                {
                    // The int result converts implicitly to float on assignment.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % (int)col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % (int)col2[r];
        }

        /// <summary>
        /// Int by decimal into decimal. The result is still an integer remainder, because the
        /// divisor is truncated first: 10 % 2.5m stores 0, not 0.
        /// </summary>
        internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                int nullValue1 = allowNull1 ? _columns[0].NullValue.intValue : 0;
                decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
                // Null rows receive the result column's decimal null value.
                decimal zero = _resultColumn.NullValue.decimalValue;
                for (int r = 0; r < count; ++r)
                {
                    // The cast back to decimal is exact for every int.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (decimal)(col1[r] % (int)col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (decimal)(col1[r] % (int)col2[r]);
        }

        /// <summary>
        /// Short dividend, long divisor, long result. The short is promoted to long, and a non-null
        /// 0 divisor throws DivideByZeroException. Since |x % y| never exceeds |x|, every remainder
        /// fits in short range.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // The left sentinel is a short, compared against the short column values.
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's long null value.
                long zero = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count; ++r)
                {
                    // Example: -7 % 3L gives -1, following the dividend's sign.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % col2[r];
        }

        /// <summary>
        /// Short by long into int. The narrowing from long is lossless, because the remainder is
        /// bounded by the short dividend.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's int null value.
                int zero = _resultColumn.NullValue.intValue;
                for (int r = 0; r < count; ++r)
                {
                    // The cast applies to the finished long remainder.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (int)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (int)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Short by long into short. This cast is also lossless, for the same bound on the
        /// remainder.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's short null value.
                short zero = _resultColumn.NullValue.shortValue;
                for (int r = 0; r < count; ++r)
                {
                    // Example: 32000 % 7L = 3 stays 3.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (short)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (short)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Short by long into sbyte. Remainders outside -128 to 127 wrap when unchecked, so 200 %
        /// 1000L = 200 is stored as -56.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's sbyte null value.
                sbyte zero = _resultColumn.NullValue.sbyteValue;
                for (int r = 0; r < count; ++r)
                {
                    // Only the low 8 bits of the long remainder are kept in an unchecked context.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (sbyte)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (sbyte)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Short by long into byte. Negative remainders wrap when unchecked: -5 % 7L = -5 becomes
        /// 251.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's byte null value.
                byte zero = _resultColumn.NullValue.byteValue;
                for (int r = 0; r < count; ++r)
                {
                    // The cast keeps the low 8 bits of the long remainder.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (byte)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (byte)(col1[r] % col2[r]);
        }

        internal override void Op(short[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's char null value.
                char zero = _resultColumn.NullValue.charValue;
                for (int r = 0; r < count; ++r)
                {
                    // The cast takes the low 16 bits of the long remainder.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (char)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (char)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Short by long into double. The conversion is exact, because the remainder's magnitude is
        /// at most 32768.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's double null value.
                double zero = _resultColumn.NullValue.doubleValue;
                for (int r = 0; r < count; ++r)
                {
                    // The long remainder converts implicitly to double.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % col2[r];
        }

        /// <summary>
        /// Short by long into float. Every remainder in short range is exactly representable as a
        /// float.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's float null value.
                float zero = _resultColumn.NullValue.floatValue;
                for (int r = 0; r < count; ++r)
                {
                    // The long result of % is widened implicitly to float.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % col2[r];
        }

        /// <summary>
        /// Short by long into decimal, with an exact conversion of the long remainder.
        /// </summary>
        internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                // Null rows receive the result column's decimal null value.
                decimal zero = _resultColumn.NullValue.decimalValue;
                for (int r = 0; r < count; ++r)
                {
                    // A 0 divisor throws before the decimal conversion is reached.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = (decimal)(col1[r] % col2[r]);
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = (decimal)(col1[r] % col2[r]);
        }

        /// <summary>
        /// Short dividend, int divisor, long result. Both operands are promoted to int, the % runs
        /// in int, and the result widens to long. A non-null 0 divisor throws
        /// DivideByZeroException.
        /// </summary>
        internal override void Op(short[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                short nullValue1 = allowNull1 ? _columns[0].NullValue.shortValue : (short)0;
                // The divisor's sentinel is an int, read from the second column's NullValue only
                // when that column allows nulls.
                int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
                // Null rows receive the result column's long null value.
                long zero = _resultColumn.NullValue.longValue;
                for (int r = 0; r < count; ++r)
                {
                    // Example: -9 % 4 computes -1 in int, which is stored as -1L.
                    if (allowNull1 && nullValue1 == col1[r] || allowNull2 && nullValue2 == col2[r]) res[r] = zero; else res[r] = col1[r] % col2[r];
                }
            }
            else
                for (int r = 0; r < count; ++r)
                    res[r] = col1[r] % col2[r];
        }
    }
}
