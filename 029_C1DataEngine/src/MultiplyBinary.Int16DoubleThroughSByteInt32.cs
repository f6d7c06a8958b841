/*
 * Multiplies two input columns row by row into a result column, with one Op override for each
 * pairing of array types. The pairings are a short column times a double, float or decimal column,
 * and an sbyte column times a long or int column. Each writes into long, int, short, sbyte, byte
 * or char arrays and, for every pairing except sbyte by int, into double, float or decimal arrays
 * too. Each override uses the inherited _allowNull flag to choose between a loop that checks
 * per-row null sentinels and a plain loop. The sentinels come from the inherited _columns[0],
 * _columns[1] and _resultColumn and are read once before the loop, so those columns must be set
 * before Op is called. Only the first count rows are touched, and all three arrays need at least
 * that many elements.
 */
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal class MultiplyBinary : BinaryOperation
    {
        /// <summary>
        /// The short is promoted to double, so the product is a double, and the (long) cast
        /// truncates it toward zero: 3 × 2.5 = 7.5 stores 7, and -3 × 2.5 = -7.5 stores -7. A
        /// product that is NaN or lies beyond long's range has an unspecified result in an
        /// unchecked context.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, long[] res, int count)
        {
            // When _allowNull is false, no sentinel is read and every row is multiplied, so an
            // input value that equals a sentinel is treated like any other number.
            if (_allowNull)
            {
                // Separate flags per column let one operand take part in null checks while the
                // other does not.
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                // If a column does not allow nulls, its local here is only a placeholder. The &&
                // in the row test short-circuits, so the placeholder is never compared.
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                double _null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                // The result sentinel is read even when neither input allows nulls. It is the
                // value written for any row judged null.
                long _null = _resultColumn.NullValue.longValue;

                // The sentinels are loaded into locals before the loop, so the NullValue members
                // are read once per call rather than once per row. With count at zero or below,
                // the body never runs and res keeps its previous contents.
                for (int i1 = 0; i1 < count; i1++)
                {
                    // && binds tighter than ||, so a row counts as null when either operand equals
                    // its own column's sentinel. For example, if allow1 is true and col1[i1]
                    // equals _null1, _null is stored whatever col2[i1] holds. Because double
                    // equality is used, a NaN sentinel never matches any row.
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (long)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                // Any of res, col1 or col2 shorter than count throws IndexOutOfRangeException
                // partway through, and the rows already written stay written.
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (long)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The same double product is truncated toward zero into an int. For example, 1000 ×
        /// 3000000.0 = 3,000,000,000 exceeds int's range, so its result is unspecified in an
        /// unchecked context rather than wrapped.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                double _null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                int _null = _resultColumn.NullValue.intValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (int)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (int)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The double product converts straight to short, not through int, so the truncated value
        /// must lie within -32768..32767 to be defined. For example, 200 × 2.5 = 500 fits, while
        /// 200 × 200.0 = 40000 does not.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                double _null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                short _null = _resultColumn.NullValue.shortValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (short)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (short)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The double product is truncated and narrowed to sbyte: 50 × 2.5 = 125 stores 125, but
        /// -40 × 3.5 = -140 lies below -128, and such a result is unspecified when unchecked.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                double _null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                sbyte _null = _resultColumn.NullValue.sbyteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (sbyte)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (sbyte)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// Byte has no negative values, so a product like -2 × 3.0 = -6 is out of range. A product
        /// between -1 and 0, such as -1 × 0.5, truncates to 0, which is in range.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                double _null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                byte _null = _resultColumn.NullValue.byteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (byte)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (byte)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The double product is truncated to a UTF-16 code unit, for example 13 × 5.0 = 65.0
        /// stores 'A'. Only results within 0..65535 are defined.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                double _null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                char _null = _resultColumn.NullValue.charValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (char)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (char)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The product is already a double, so the cast changes nothing and full double precision
        /// is kept. Overflow gives infinity, as in 2 × double.MaxValue.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                double _null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                double _null = _resultColumn.NullValue.doubleValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (double)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (double)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The product is computed in double and then rounded to float, keeping about seven
        /// significant digits. Magnitudes above float's maximum become infinity rather than
        /// throwing.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                double _null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                float _null = _resultColumn.NullValue.floatValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (float)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (float)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// Converting the double product to decimal keeps at most 15 significant digits. It throws
        /// OverflowException for NaN, infinity or a magnitude beyond decimal's range (about
        /// 7.9e28), and one such row aborts the call with earlier rows already written.
        /// </summary>
        internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                double _null2 = allow2 ? _columns[1].NullValue.doubleValue : default(double);
                decimal _null = _resultColumn.NullValue.decimalValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    // A row that matches a sentinel skips the decimal conversion, so it cannot
                    // throw here.
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (decimal)(double)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (decimal)(double)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// Here the short is promoted to float, not double, so the product is rounded to float
        /// before truncation. For example, 3 × 2.5f = 7.5f stores 7, but products above 2^24 =
        /// 16,777,216 may already have lost low digits before the cast.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                // Matching uses exact float equality, so a row counts as null only if it holds the
                // identical float value.
                float _null2 = allow2 ? _columns[1].NullValue.floatValue : default(float);
                long _null = _resultColumn.NullValue.longValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (long)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (long)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The float product is truncated toward zero into int: 1000 × 2.75f = 2750f stores 2750. A
        /// product outside int's range has an unspecified result when unchecked.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                float _null2 = allow2 ? _columns[1].NullValue.floatValue : default(float);
                int _null = _resultColumn.NullValue.intValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (int)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (int)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The float product converts directly to short, truncating toward zero: -7 × 1.5f = -10.5f
        /// stores -10.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                float _null2 = allow2 ? _columns[1].NullValue.floatValue : default(float);
                short _null = _resultColumn.NullValue.shortValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (short)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (short)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The float product is narrowed to sbyte: 20 × 6.25f = 125f stores 125, while 20 × 6.5f =
        /// 130f exceeds 127 and has an unspecified result when unchecked.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                float _null2 = allow2 ? _columns[1].NullValue.floatValue : default(float);
                sbyte _null = _resultColumn.NullValue.sbyteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (sbyte)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (sbyte)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The float product is narrowed to byte: 100 × 2.5f = 250f stores 250, while 100 × 2.75f =
        /// 275f lies above 255.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                float _null2 = allow2 ? _columns[1].NullValue.floatValue : default(float);
                byte _null = _resultColumn.NullValue.byteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (byte)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (byte)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The float product becomes a char code unit after truncation: 194 × 0.5f = 97f stores
        /// 'a'.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                float _null2 = allow2 ? _columns[1].NullValue.floatValue : default(float);
                char _null = _resultColumn.NullValue.charValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (char)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (char)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// There is no explicit cast: the product is computed and rounded in float, then widened to
        /// double, so the result carries only float precision. For example, 3 × 2.5f = 7.5f is
        /// exact, but a product needing more than 24 significant bits loses them before widening.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                float _null2 = allow2 ? _columns[1].NullValue.floatValue : default(float);
                double _null = _resultColumn.NullValue.doubleValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The product is already a float, so the cast changes nothing. Overflow gives infinity,
        /// and a NaN in col2 gives NaN.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                float _null2 = allow2 ? _columns[1].NullValue.floatValue : default(float);
                float _null = _resultColumn.NullValue.floatValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (float)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (float)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// Converting float to decimal keeps at most seven significant digits. It throws
        /// OverflowException for NaN, infinity, or a magnitude beyond decimal's range, which
        /// float's range can exceed.
        /// </summary>
        internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                float _null2 = allow2 ? _columns[1].NullValue.floatValue : default(float);
                decimal _null = _resultColumn.NullValue.decimalValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    // A row that matches a sentinel skips the float-to-decimal conversion, so it
                    // cannot throw.
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (decimal)(float)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (decimal)(float)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// Here col2 is cast to short first. That truncates the decimal toward zero and throws
        /// OverflowException outside -32768..32767, whether or not the context is checked. For
        /// example, 2.9m becomes 2, so 5 × 2.9m stores 10, not 14. Two shorts multiply as int, and
        /// the largest magnitude, 32768 × 32768 = 1,073,741,824, fits, so widening to long is
        /// exact.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                // Decimal equality ignores scale, so a sentinel of 1.0m also matches a row holding
                // 1.00m.
                decimal _null2 = allow2 ? _columns[1].NullValue.decimalValue : default(decimal);
                long _null = _resultColumn.NullValue.longValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    // The sentinel test runs on the full decimal before the truncating cast, so a
                    // null row never reaches the conversion and cannot throw.
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (long)(col1[i1] * (short)col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (long)(col1[i1] * (short)col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The int product of two shorts is always within int's range, as traced in the long
        /// overload, so the (int) cast changes nothing. Only the decimal-to-short cast can drop a
        /// fraction or throw.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                decimal _null2 = allow2 ? _columns[1].NullValue.decimalValue : default(decimal);
                int _null = _resultColumn.NullValue.intValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (int)(col1[i1] * (short)col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (int)(col1[i1] * (short)col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The int product is cut to its low 16 bits when unchecked: 200 × 200 = 40000 stores
        /// -25536.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                decimal _null2 = allow2 ? _columns[1].NullValue.decimalValue : default(decimal);
                short _null = _resultColumn.NullValue.shortValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (short)(col1[i1] * (short)col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (short)(col1[i1] * (short)col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The low 8 bits of the int product are kept as signed when unchecked: 20 × 10 = 200
        /// stores -56.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                decimal _null2 = allow2 ? _columns[1].NullValue.decimalValue : default(decimal);
                sbyte _null = _resultColumn.NullValue.sbyteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (sbyte)(col1[i1] * (short)col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (sbyte)(col1[i1] * (short)col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The low 8 bits are kept as unsigned when unchecked: 20 × 15 = 300 stores 44, and -1 × 1
        /// stores 255.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                decimal _null2 = allow2 ? _columns[1].NullValue.decimalValue : default(decimal);
                byte _null = _resultColumn.NullValue.byteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (byte)(col1[i1] * (short)col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (byte)(col1[i1] * (short)col2[i1]);
                } 
            }
        }
        internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                decimal _null2 = allow2 ? _columns[1].NullValue.decimalValue : default(decimal);
                char _null = _resultColumn.NullValue.charValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (char)(col1[i1] * (short)col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (char)(col1[i1] * (short)col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The int product converts implicitly to double, exactly for every value this multiply can
        /// produce. For example, 7 × 3.9m becomes 7 × 3 = 21.0.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                decimal _null2 = allow2 ? _columns[1].NullValue.decimalValue : default(decimal);
                double _null = _resultColumn.NullValue.doubleValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (col1[i1] * (short)col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (col1[i1] * (short)col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The int product converts implicitly to float, which is exact only up to 2^24 =
        /// 16,777,216 in magnitude. For example, 32767 × 32767 = 1,073,676,289 rounds to a nearby
        /// multiple of 64.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                decimal _null2 = allow2 ? _columns[1].NullValue.decimalValue : default(decimal);
                float _null = _resultColumn.NullValue.floatValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (col1[i1] * (short)col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (col1[i1] * (short)col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The stored value is a whole number even though col2 holds decimals, because the short
        /// cast has already dropped col2's fraction: 4 × 2.5m stores 8m.
        /// </summary>
        internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                short _null1 = allow1 ? _columns[0].NullValue.shortValue : default(short);
                decimal _null2 = allow2 ? _columns[1].NullValue.decimalValue : default(decimal);
                decimal _null = _resultColumn.NullValue.decimalValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (decimal)(col1[i1] * (short)col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (decimal)(col1[i1] * (short)col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The sbyte is promoted to long and the product is a long, so the cast changes nothing. A
        /// product beyond long's range wraps, so 2 × long.MaxValue stores -2 unless the build
        /// enables checked arithmetic.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                // With allow2 true, a genuine long value equal to this sentinel cannot be told
                // apart from a null and is stored as _null.
                long _null2 = allow2 ? _columns[1].NullValue.longValue : default(long);
                long _null = _resultColumn.NullValue.longValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (long)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (long)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The long product is cut to its low 32 bits when unchecked: 2 × 3,000,000,000 =
        /// 6,000,000,000 stores 1,705,032,704.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                long _null2 = allow2 ? _columns[1].NullValue.longValue : default(long);
                int _null = _resultColumn.NullValue.intValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (int)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (int)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The low 16 bits of the long product are kept when unchecked: -3 × 20,000 = -60,000
        /// stores 5536.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                long _null2 = allow2 ? _columns[1].NullValue.longValue : default(long);
                short _null = _resultColumn.NullValue.shortValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (short)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (short)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The low 8 bits are kept as signed: 100 × 3 = 300 stores 44, and -100 × 2 = -200 stores
        /// 56.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                long _null2 = allow2 ? _columns[1].NullValue.longValue : default(long);
                sbyte _null = _resultColumn.NullValue.sbyteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (sbyte)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (sbyte)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The low 8 bits are kept as unsigned: -1 × 1 stores 255, and 17 × 16 = 272 stores 16.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                long _null2 = allow2 ? _columns[1].NullValue.longValue : default(long);
                byte _null = _resultColumn.NullValue.byteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (byte)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (byte)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The low 16 bits become an unsigned code unit: 2 × 32,800 = 65,600 stores 64, which is
        /// '@'.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                long _null2 = allow2 ? _columns[1].NullValue.longValue : default(long);
                char _null = _resultColumn.NullValue.charValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (char)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (char)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The long product converts implicitly to double, exactly only up to 2^53 in magnitude.
        /// Larger products round to the nearest representable double.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                long _null2 = allow2 ? _columns[1].NullValue.longValue : default(long);
                double _null = _resultColumn.NullValue.doubleValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The long product converts implicitly to float, exactly only up to 2^24 = 16,777,216. For
        /// example, 97 × 172,961 = 16,777,217 rounds to 16,777,216.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                long _null2 = allow2 ? _columns[1].NullValue.longValue : default(long);
                float _null = _resultColumn.NullValue.floatValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The long product converts implicitly and exactly to decimal, but any wrapping has
        /// already happened in the long multiply.
        /// </summary>
        internal override void Op(sbyte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                long _null2 = allow2 ? _columns[1].NullValue.longValue : default(long);
                decimal _null = _resultColumn.NullValue.decimalValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (decimal)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (decimal)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The sbyte is promoted to int and the multiply runs in int before the (long) cast widens
        /// the result. So 2 × 2,000,000,000 wraps to -294,967,296 unless the build enables checked
        /// arithmetic, and that wrapped value is what gets stored.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                int _null2 = allow2 ? _columns[1].NullValue.intValue : default(int);
                long _null = _resultColumn.NullValue.longValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (long)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (long)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The product is already an int, so the cast changes nothing. It wraps on overflow under
        /// the same rule as the long overload.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                int _null2 = allow2 ? _columns[1].NullValue.intValue : default(int);
                int _null = _resultColumn.NullValue.intValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (int)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (int)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The low 16 bits of the int product are kept when unchecked: 100 × 400 = 40,000 stores
        /// -25,536.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, short[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                int _null2 = allow2 ? _columns[1].NullValue.intValue : default(int);
                short _null = _resultColumn.NullValue.shortValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (short)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (short)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The low 8 bits are kept as signed: 64 × 3 = 192 stores -64.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                int _null2 = allow2 ? _columns[1].NullValue.intValue : default(int);
                sbyte _null = _resultColumn.NullValue.sbyteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (sbyte)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (sbyte)(col1[i1] * col2[i1]);
                } 
            }
        }
        /// <summary>
        /// The low 8 bits are kept as unsigned: 50 × 6 = 300 stores 44, and -2 × 1 stores 254.
        /// </summary>
        internal override void Op(sbyte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                int _null2 = allow2 ? _columns[1].NullValue.intValue : default(int);
                byte _null = _resultColumn.NullValue.byteValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (byte)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (byte)(col1[i1] * col2[i1]);
                } 
            }
        }
        internal override void Op(sbyte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allow1 = _columns[0].AllowNull, allow2 = _columns[1].AllowNull;
                sbyte _null1 = allow1 ? _columns[0].NullValue.sbyteValue : default(sbyte);
                int _null2 = allow2 ? _columns[1].NullValue.intValue : default(int);
                char _null = _resultColumn.NullValue.charValue;

                for (int i1 = 0; i1 < count; i1++)
                {
                    if (allow1 && _null1 == col1[i1] || allow2 && _null2 == col2[i1]) res[i1] = _null;
                    else res[i1] = (char)(col1[i1] * col2[i1]);
                } 
            }
            else
            {
                for (int i1 = 0; i1 < count; i1++)
                {
                    res[i1] = (char)(col1[i1] * col2[i1]);
                } 
            }
        }
    }
}
