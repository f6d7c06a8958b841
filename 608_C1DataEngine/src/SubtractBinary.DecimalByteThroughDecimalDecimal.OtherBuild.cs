/*
 * Subtracts col2 from col1 element by element over the first count entries, with a decimal left
 * operand and a byte, char, double, float or decimal right operand, writing into a result array of
 * another numeric type. Every method has the same shape. When _nulls is set, it reads AllowNull
 * flags and NullValue sentinels from _c1[0] and _c1[1], plus a result sentinel from _cr, and
 * writes that result sentinel wherever either operand equals its own sentinel; otherwise it
 * subtracts every element. Each loop checks _abort before every element and can stop early. The
 * methods differ only in the type col1 is converted to before subtracting and in how the
 * difference is narrowed into res.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Each member overrides a BinaryOperation entry point for one combination of left, right and
	/// result element types. The operation is always col1[i] minus col2[i], never the reverse.
	/// </summary>
	internal class SubtractBinary : BinaryOperation
	{
        internal override void Apply(decimal[] col1, byte[] col2, char[] res, int count)
        {
            // _nulls picks the sentinel-aware loop or the plain loop. The plain loop never looks
            // at sentinels, so an operand holding a sentinel value is subtracted like any other
            // number.
            if (_nulls)
            {
                // The flags and sentinels are read once, before the loop, and stay fixed for the
                // whole batch.
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                // When hasC1 is false, n1 is 0, but the short-circuit && in the test stops it from
                // ever being compared. A real zero in col1 is therefore not mistaken for null.
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                byte n2 = hasC2 ? _c1[1].NullValue.ByteValue : (byte)0;
                // nr comes from _cr, not from either operand. The null marker written to res
                // therefore has its own value, separate from the input sentinels.
                char nr = _cr.NullValue.CharValue;
                // Writes res[0] to res[count-1]. If any of the three arrays is shorter than count,
                // an IndexOutOfRangeException is thrown; if count is zero or negative, nothing is
                // written.
                for (int i = 0; i < count; i++)
                {
                    // _abort is tested before each element. A break leaves the slots after i with
                    // whatever they held before, and the method returns normally without reporting
                    // how far it got.
                    if (_abort)
                        break;
                    // A match on either side makes the whole result null. For example, if col2's
                    // sentinel is 0 and col2[i] is 0, res[i] becomes nr whatever col1[i] holds.
                    // Each comparison is exact equality in that operand's own type, so 1.0m equals
                    // a sentinel of 1m.
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(char)((byte)col1[i] - col2[i]);
                }
            }
            else
            {
                // Same arithmetic as the sentinel-aware branch, so the two branches agree on every
                // row that is not null.
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] =  (char)((byte)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The int difference of the two bytes widens exactly to double, so the result is a whole
        /// number between -255 and 255. For example, 7.9m and 3 give 4.0.
        /// </summary>
        internal override void Apply(decimal[] col1, byte[] col2, double[] res, int count)
        {
            // The null test and early abort behave exactly as in the char-result overload above.
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                byte n2 = hasC2 ? _c1[1].NullValue.ByteValue : (byte)0;
                double nr = _cr.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (byte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Any int between -255 and 255 is exactly representable as a float, so widening the byte
        /// difference loses nothing; 200m and 1 give 199f.
        /// </summary>
        internal override void Apply(decimal[] col1, byte[] col2, float[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                byte n2 = hasC2 ? _c1[1].NullValue.ByteValue : (byte)0;
                float nr = _cr.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (byte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The int difference widens exactly to decimal, but any fraction of col1 has already been
        /// dropped by the byte conversion: 7.9m and 3 give 4m.
        /// </summary>
        internal override void Apply(decimal[] col1, byte[] col2, decimal[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                byte n2 = hasC2 ? _c1[1].NullValue.ByteValue : (byte)0;
                // The decimal result sentinel is written as-is; it is never compared with the
                // computed differences.
                decimal nr = _cr.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (byte)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// col1[i] is converted to char, which truncates toward zero and throws OverflowException
        /// outside 0..65535. char minus char is an int between -65535 and 65535, which widens to
        /// long. For example, 100.6m and 'A' (65) give 100 - 65 = 35.
        /// </summary>
        internal override void Apply(decimal[] col1, char[] col2, long[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                // The char sentinel is compared by UTF-16 code unit. When hasC2 is false, the zero
                // placeholder is never compared.
                char n2 = hasC2 ? _c1[1].NullValue.CharValue : (char)0;
                long nr = _cr.NullValue.I8;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The int difference of two chars already fits int, so it is stored with no narrowing.
        /// </summary>
        internal override void Apply(decimal[] col1, char[] col2, int[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                char n2 = hasC2 ? _c1[1].NullValue.CharValue : (char)0;
                int nr = _cr.NullValue.I4;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The int difference is cast to short. In an unchecked context this keeps the low 16 bits,
        /// so 40000m and '\0' give 40000, stored as -25536.
        /// </summary>
        internal override void Apply(decimal[] col1, char[] col2, short[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                char n2 = hasC2 ? _c1[1].NullValue.CharValue : (char)0;
                short nr = _cr.NullValue.I2;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (short)((char)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (short)((char)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Casting to sbyte keeps the low 8 bits in an unchecked context: a difference of 200 is
        /// stored as -56, and 300 as 44.
        /// </summary>
        internal override void Apply(decimal[] col1, char[] col2, sbyte[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                char n2 = hasC2 ? _c1[1].NullValue.CharValue : (char)0;
                sbyte nr = _cr.NullValue.I1;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(sbyte)((char)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (sbyte)((char)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Casting to byte keeps the low 8 bits in an unchecked context. For example, 3m and 'A'
        /// give 3 - 65 = -62, stored as 194.
        /// </summary>
        internal override void Apply(decimal[] col1, char[] col2, byte[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                char n2 = hasC2 ? _c1[1].NullValue.CharValue : (char)0;
                byte nr = _cr.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)((char)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (byte)((char)col1[i] - col2[i]);
                }
            }
        }

        internal override void Apply(decimal[] col1, char[] col2, char[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                char n2 = hasC2 ? _c1[1].NullValue.CharValue : (char)0;
                char nr = _cr.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(char)((char)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (char)((char)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The char difference widens exactly to double, so the result is always a whole number
        /// between -65535 and 65535.
        /// </summary>
        internal override void Apply(decimal[] col1, char[] col2, double[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                char n2 = hasC2 ? _c1[1].NullValue.CharValue : (char)0;
                double nr = _cr.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Whole numbers up to 65535 in magnitude fit float's 24-bit significand, so this widening
        /// is exact.
        /// </summary>
        internal override void Apply(decimal[] col1, char[] col2, float[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                char n2 = hasC2 ? _c1[1].NullValue.CharValue : (char)0;
                float nr = _cr.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The int difference converts exactly to decimal; only the fraction dropped by the char
        /// conversion of col1 is lost.
        /// </summary>
        internal override void Apply(decimal[] col1, char[] col2, decimal[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                char n2 = hasC2 ? _c1[1].NullValue.CharValue : (char)0;
                // The result sentinel for decimal output is read once and copied into every null
                // row.
                decimal nr = _cr.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (char)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// Here col1[i] is converted to double, which rounds decimals that have more significant
        /// digits than a double holds. The subtraction happens in double, and the cast to long
        /// truncates toward zero. For example, 10.5m - 2.25 = 8.25 gives 8, and 1.5m - 3.0 = -1.5
        /// gives -1.
        /// </summary>
        internal override void Apply(decimal[] col1, double[] col2, long[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                // The double sentinel is matched with ==. Under IEEE rules a NaN sentinel equals
                // nothing, not even another NaN, while -0.0 and 0.0 compare equal.
                double n2 = hasC2 ? _c1[1].NullValue.DoubleValue : 0;
                long nr = _cr.NullValue.I8;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(long)((double)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] =(long)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The double difference is truncated toward zero into int. In an unchecked context, C#
        /// leaves the value unspecified when the truncated number is outside int's range.
        /// </summary>
        internal override void Apply(decimal[] col1, double[] col2, int[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                double n2 = hasC2 ? _c1[1].NullValue.DoubleValue : 0;
                int nr = _cr.NullValue.I4;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (int)((double)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (int)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncates toward zero into short: 100.75m - 0.5 = 100.25 gives 100. The
        /// unspecified-value rule for out-of-range results also applies here.
        /// </summary>
        internal override void Apply(decimal[] col1, double[] col2, short[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                double n2 = hasC2 ? _c1[1].NullValue.DoubleValue : 0;
                short nr = _cr.NullValue.I2;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (short)((double)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (short)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncation is toward zero, not downward: 1.1m - 5.0 = -3.9 is stored as -3.
        /// </summary>
        internal override void Apply(decimal[] col1, double[] col2, sbyte[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                double n2 = hasC2 ? _c1[1].NullValue.DoubleValue : 0;
                sbyte nr = _cr.NullValue.I1;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (sbyte)((double)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (sbyte)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// 300m - 100.5 = 199.5 truncates to 199. Negative or over-255 differences fall outside
        /// byte's range and get an unspecified value in an unchecked context.
        /// </summary>
        internal override void Apply(decimal[] col1, double[] col2, byte[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                double n2 = hasC2 ? _c1[1].NullValue.DoubleValue : 0;
                byte nr = _cr.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)((double)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (byte)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The double difference is converted to ushort, then reinterpreted as a UTF-16 code unit.
        /// For example, 66m - 0.5 = 65.5 gives 65, stored as 'A'.
        /// </summary>
        internal override void Apply(decimal[] col1, double[] col2, char[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                double n2 = hasC2 ? _c1[1].NullValue.DoubleValue : 0;
                char nr = _cr.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)(ushort)((double)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (char)(ushort)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The result is the plain double difference. Binary rounding shows in cases such as 0.1m -
        /// 0.2, which gives a value close to, but not exactly, -0.1.
        /// </summary>
        internal override void Apply(decimal[] col1, double[] col2, double[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                double n2 = hasC2 ? _c1[1].NullValue.DoubleValue : 0;
                double nr = _cr.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (double)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (double)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The difference is computed in double, then rounded to float once. An in-range result
        /// therefore has a single float rounding step.
        /// </summary>
        internal override void Apply(decimal[] col1, double[] col2, float[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                double n2 = hasC2 ? _c1[1].NullValue.DoubleValue : 0;
                float nr = _cr.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(float)((double)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (float)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Converting the double difference to decimal throws OverflowException for NaN, infinity
        /// or a magnitude beyond decimal's range. Otherwise it keeps a rounded decimal value: 10.5m
        /// - 2.25 gives 8.25m.
        /// </summary>
        internal override void ComputeDecimalDoubleToDecimal(decimal[] col1, double[] col2, decimal[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                double n2 = hasC2 ? _c1[1].NullValue.DoubleValue : 0;
                // This override follows the same null and abort protocol as the Apply overloads,
                // only under a different member name.
                decimal nr = _cr.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(decimal)((double)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] =(decimal)((double)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// col1[i] is converted to float, which keeps about 7 significant digits. The subtraction
        /// is done in float, then truncated into long. For example, 16777217m becomes 16777216f,
        /// and subtracting 0 stores 16777216.
        /// </summary>
        internal override void ComputeDecimalFloatToLong(decimal[] col1, float[] col2, long[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                // Same equality rules as the double sentinel: a NaN float sentinel matches no
                // element, and -0f matches 0f.
                float n2 = hasC2 ? _c1[1].NullValue.SingleValue : 0;
                long nr = _cr.NullValue.I8;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(long)((float)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (long)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Float difference truncated toward zero into int: 5.5m - 0.25f = 5.25 gives 5.
        /// </summary>
        internal override void ComputeDecimalFloatToInt(decimal[] col1, float[] col2, int[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                float n2 = hasC2 ? _c1[1].NullValue.SingleValue : 0;
                int nr = _cr.NullValue.I4;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(int)((float)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (int)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Truncation into short follows the same rules; a truncated value outside -32768..32767 is
        /// unspecified in an unchecked context.
        /// </summary>
        internal override void ComputeDecimalFloatToShort(decimal[] col1, float[] col2, short[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                float n2 = hasC2 ? _c1[1].NullValue.SingleValue : 0;
                short nr = _cr.NullValue.I2;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (short)((float)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (short)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// For example, 2.5m - 6f = -3.5 gives -3, because truncation is toward zero.
        /// </summary>
        internal override void ComputeDecimalFloatToSByte(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                float n2 = hasC2 ? _c1[1].NullValue.SingleValue : 0;
                sbyte nr = _cr.NullValue.I1;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (sbyte)((float)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (sbyte)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// For example, 255.9m - 0.5f = 255.4 truncates to 255. Any negative difference below -1 is
        /// outside byte's range.
        /// </summary>
        internal override void ComputeDecimalFloatToByte(decimal[] col1, float[] col2, byte[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                float n2 = hasC2 ? _c1[1].NullValue.SingleValue : 0;
                byte nr = _cr.NullValue.ByteValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (byte)((float)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (byte)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// Like the double variant, the float difference goes through ushort before becoming a char
        /// code unit: 97.5m - 0.25f = 97.25 gives 97, stored as 'a'.
        /// </summary>
        internal override void ComputeDecimalFloatToChar(decimal[] col1, float[] col2, char[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                float n2 = hasC2 ? _c1[1].NullValue.SingleValue : 0;
                char nr = _cr.NullValue.CharValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (char)(ushort)((float)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (char)(ushort)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The subtraction happens in float and only the float result is widened, so the double
        /// carries float precision. For example, 0.1m minus 0 is stored as 0.100000001490116…, not
        /// 0.1.
        /// </summary>
        internal override void ComputeDecimalFloatToDouble(decimal[] col1, float[] col2, double[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                float n2 = hasC2 ? _c1[1].NullValue.SingleValue : 0;
                double nr = _cr.NullValue.DoubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (float)col1[i] - col2[i];
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (float)col1[i] - col2[i];
                }
            }
        }

        /// <summary>
        /// The float difference is stored directly; col1's value has already been rounded to float
        /// precision.
        /// </summary>
        internal override void ComputeDecimalFloatToFloat(decimal[] col1, float[] col2, float[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                float n2 = hasC2 ? _c1[1].NullValue.SingleValue : 0;
                float nr = _cr.NullValue.SingleValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(float)((float)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (float)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// The float difference is converted to decimal, which throws OverflowException for NaN,
        /// infinity or values beyond decimal's range. For example, 2.5m - 0.25f = 2.25 gives 2.25m.
        /// </summary>
        internal override void ComputeDecimalFloatToDecimal(decimal[] col1, float[] col2, decimal[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                float n2 = hasC2 ? _c1[1].NullValue.SingleValue : 0;
                decimal nr = _cr.NullValue.DecimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] =(decimal)((float)col1[i] - col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] =(decimal)((float)col1[i] - col2[i]);
                }
            }
        }

        /// <summary>
        /// This is the only overload that subtracts in decimal. That subtraction keeps up to 28–29
        /// significant digits and throws OverflowException if the result exceeds decimal's range.
        /// The cast to long truncates toward zero and throws OverflowException outside long's
        /// range. For example, 10.75m - 0.5m = 10.25m gives 10, and -2.5m gives -2.
        /// </summary>
        internal override void ComputeDecimalDecimalToLong(decimal[] col1, decimal[] col2, long[] res, int count)
        {
            if (_nulls)
            {
                bool hasC1 = _c1[0].AllowNull;
                bool hasC2 = _c1[1].AllowNull;
                decimal n1 = hasC1 ? _c1[0].NullValue.DecimalValue : 0;
                // Both sentinels are decimals, so matching is by numeric value regardless of
                // scale: 5.00m matches a sentinel of 5m.
                decimal n2 = hasC2 ? _c1[1].NullValue.DecimalValue : 0;
                long nr = _cr.NullValue.I8;
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    if ((hasC1 && n1 == col1[i]) || (hasC2 && n2 == col2[i]))
                        res[i] = nr;
                    else
                        res[i] = (long)(col1[i] - col2[i]);
                }
            }
            else
            {
                // Without null handling, every row is subtracted and narrowed, so an operand
                // outside the ranges above throws in this loop too.
                for (int i = 0; i < count; i++)
                {
                    if (_abort)
                        break;
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }
    }
}
