/*
 * Subtracts col2[i] from col1[i] for each of the first count rows and writes the difference into
 * res, with one overload for each pairing of a left operand type (sbyte or byte), a right operand
 * type (double, float, decimal, long or int) and a result type. Every overload follows the same
 * pattern. When _allowNull is set, each row's operands are compared with the null sentinels of
 * _columns[0] and _columns[1], and a row that matches gets _resultColumn's sentinel instead of a
 * difference. When it is not set, every row is computed without checks. The difference is computed
 * under C# numeric promotion and then cast explicitly to the result type, so truncation, wrapping
 * and exceptions depend on the overload.
 */
namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal class SubtractBinary : BinaryOperation
    {
        /// <summary>
        /// sbyte minus double, stored as sbyte. col1[i] is promoted to double, so the difference
        /// keeps its fraction until the cast truncates toward zero: 5 - 2.9 = 2.1 gives 2, and -3 -
        /// 0.5 = -3.5 gives -3. In an unchecked context a difference outside -128..127 converts to
        /// an unspecified sbyte value.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
        {
            // This flag picks between the two loops. The second loop makes no sentinel
            // comparisons, so a value that happens to equal a column's NullValue is subtracted
            // like any other.
            if (_allowNull)
            {
                // The per-column flags and sentinels are read once before the loop instead of on
                // every row. _columns[0] describes col1 and _columns[1] describes col2.
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                // For a column that does not allow null, 0 only fills the variable. The && in the
                // row test short-circuits before comparing, so a real 0 in that column is never
                // taken for null.
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double null1 = allowNull1 ? _columns[1].NullValue.doubleValue : (double)0;
                // The result sentinel is read from the result column whether or not either input
                // allows null, and it is typed to match the res element type.
                sbyte resNV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    // && binds tighter than ||, so the test is (allowNull0 && match0) ||
                    // (allowNull1 && match1), and a null in either operand makes the row null. For
                    // example, with a col1 sentinel of -128 and col1[i] = -128, res[i] becomes
                    // resNV whatever col2[i] holds.
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        // A null row writes only the sentinel. No arithmetic or conversion runs
                        // for it, so its operands cannot affect the result.
                        res[i] = resNV;
                    }
                    else
                    {
                        // The explicit cast is required because sbyte minus double yields double,
                        // and C# has no implicit narrowing.
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                // Both loops index up to count - 1, so col1, col2 and res each need at least count
                // elements or an IndexOutOfRangeException is thrown. A count of zero or less
                // writes nothing.
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
		/// <summary>
		/// sbyte minus double, stored as byte. The double difference is truncated toward zero: 10 -
		/// 2.5 = 7.5 gives 7. A negative difference such as 3 - 4.0 lies outside 0..255, where an
		/// unchecked conversion gives an unspecified byte.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                // The col1 sentinel is read as sbyte to match col1's element type, so the
                // comparison is made without conversion.
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double null1 = allowNull1 ? _columns[1].NullValue.doubleValue : (double)0;
                byte resNV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The truncation happens only after the full double subtraction, so the
                        // fraction in col2 can affect which whole number is kept.
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte minus double, stored as char. The difference is truncated to a UTF-16 code unit,
        /// so 100 - 35.0 = 65 stores 'A'. Values outside 0..65535 convert to an unspecified char.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double null1 = allowNull1 ? _columns[1].NullValue.doubleValue : (double)0;
                char resNV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The char cast treats the number as a code unit, not as digits, so 65
                        // becomes 'A' and not the text "65".
                        res[i] = (char)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte minus double, stored as double. Every sbyte converts exactly to double, so the
        /// stored value is the plain IEEE difference, for example 7 - 0.25 = 6.75.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double null1 = allowNull1 ? _columns[1].NullValue.doubleValue : (double)0;
                double resNV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // No cast is needed here because sbyte minus double is already double.
                        res[i] = (col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte minus double, stored as float. The subtraction runs in double and is then rounded
        /// to the nearest float, so 1 - 0.1 is stored as the float nearest 0.9.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double null1 = allowNull1 ? _columns[1].NullValue.doubleValue : (double)0;
                float resNV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // Large magnitudes lose precision only in this final narrowing, never in
                        // the subtraction itself.
                        res[i] = (float)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte minus double, stored as decimal. The explicit double-to-decimal conversion throws
        /// OverflowException for NaN, infinity or a magnitude beyond decimal's range. In .NET it
        /// also keeps at most 15 significant digits.
        /// </summary>
        internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                double null1 = allowNull1 ? _columns[1].NullValue.doubleValue : (double)0;
                decimal resNV = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // If a row throws, the rows before it have already been written and the
                        // later rows are left untouched. Null rows skip this conversion entirely.
                        res[i] = (decimal)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // Without the null checks, every row goes through the conversion that can
                    // throw, including rows that hold sentinel values.
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte minus float, stored as long. col1[i] is promoted to float, not double, so the
        /// subtraction runs in single precision before truncation: 10 - 2.75f = 7.25f gives 7.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // The col2 sentinel is read as floatValue so that it compares with col2's float
                // elements without widening.
                float null1 = allowNull1 ? _columns[1].NullValue.floatValue : (float)0;
                long resNV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The cast truncates toward zero. NaN or infinite differences give an
                        // unspecified long in an unchecked context.
                        res[i] = (long)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte minus float, stored as int. The float difference is truncated toward zero: -5 -
        /// 0.5f = -5.5f gives -5.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float null1 = allowNull1 ? _columns[1].NullValue.floatValue : (float)0;
                int resNV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // Only the whole-number part of the float difference survives the int
                        // cast.
                        res[i] = (int)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }

		/// <summary>
		/// sbyte minus float, stored as short. The difference is truncated toward zero: 20 -
		/// 1000.9f is about -980.9 and gives -980. Results outside -32768..32767 convert to an
		/// unspecified short when unchecked.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null1 = allowNull1 ? _columns[1].NullValue.floatValue : (float)0;
				short resNV = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// The subtraction itself is float, so the fraction of col2[i] is still
						// present when this cast truncates.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// sbyte minus float, stored as sbyte. Truncation toward zero gives 3 - 1.5f = 1.5f, which
		/// becomes 1.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null1 = allowNull1 ? _columns[1].NullValue.floatValue : (float)0;
				sbyte resNV = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// Differences beyond the sbyte range convert to an unspecified value in an
						// unchecked context.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// sbyte minus float, stored as byte. 100 - 0.5f = 99.5f gives 99. Negative differences
		/// fall outside byte's range.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null1 = allowNull1 ? _columns[1].NullValue.floatValue : (float)0;
				byte resNV = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// The truncation applies to the float result, so 100 - 0.5f keeps 99 and
						// not 100.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// sbyte minus float, stored as char. The float difference becomes a code unit: 127 - 30.0f
		/// = 97 stores 'a'.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null1 = allowNull1 ? _columns[1].NullValue.floatValue : (float)0;
				char resNV = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// Fractions are dropped before the code unit is chosen, so 97.9f also
						// stores 'a'.
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}
        /// <summary>
        /// sbyte minus float, stored as double. The subtraction is done in float and only then
        /// widened, so 1 - 0.1f is stored as 0.8999999761581421 rather than 0.9.
        /// </summary>
        internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                float null1 = allowNull1 ? _columns[1].NullValue.floatValue : (float)0;
                double resNV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The widening to double is implicit, so no cast appears here. The float
                        // rounding has already happened by this point.
                        res[i] = col1[i] - col2[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = col1[i] - col2[i];
                }
            }
        }
		/// <summary>
		/// sbyte minus float, stored as float. The difference is already float, so the cast leaves
		/// the value unchanged.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null1 = allowNull1 ? _columns[1].NullValue.floatValue : (float)0;
				float resNV = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// Precision is that of float throughout: about 7 significant decimal
						// digits.
						res[i] = (float)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// sbyte minus float, stored as decimal. The inner float cast does not change the value.
		/// The float-to-decimal conversion throws OverflowException for NaN, infinity or
		/// out-of-range values, and in .NET it keeps at most 7 significant digits, so 1 - 0.1f is
		/// stored as 0.9m.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float null1 = allowNull1 ? _columns[1].NullValue.floatValue : (float)0;
				decimal resNV = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// Because decimal keeps only 7 float digits here, tiny float rounding
						// artifacts such as 0.89999997 disappear in the stored value.
						res[i] = (decimal)(float)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(float)(col1[i] - col2[i]);
				}
			}
		}
        /// <summary>
        /// sbyte minus decimal, stored as long. col2[i] is first converted to sbyte. That explicit
        /// conversion truncates toward zero and throws OverflowException when the truncated value
        /// lies outside -128..127, even in an unchecked context. The subtraction then runs in int:
        /// 10 - 3.7m becomes 10 - 3 = 7.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                // new decimal(0) only fills the variable when col2 does not allow null. It is
                // never compared in that case.
                decimal null1 = allowNull1 ? _columns[1].NullValue.decimalValue : new decimal(0);
                long resNV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    // Decimal equality compares numeric value and ignores scale, so a sentinel of
                    // 1.0m also matches 1.00m. The comparison is made on the full decimal before
                    // any conversion, so a null sentinel outside the sbyte range never reaches the
                    // throwing cast.
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The fraction of col2[i] is dropped before subtracting. This differs from
                        // the double overloads, which truncate only the final difference: 6.3
                        // becomes 6 there, but 7 here.
                        res[i] = (long)(col1[i] - (sbyte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] - (sbyte)col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte minus decimal, stored as int. After the sbyte conversion, the difference of two
        /// sbytes lies in -255..255, so the int cast is exact.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal null1 = allowNull1 ? _columns[1].NullValue.decimalValue : new decimal(0);
                int resNV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // An OverflowException from the col2 conversion stops the loop and leaves
                        // the rows before this one already written.
                        res[i] = (int)(col1[i] - (sbyte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - (sbyte)col2[i]);
                }
            }
        }
		/// <summary>
		/// sbyte minus decimal, stored as short. The -255..255 range of the int difference fits
		/// short, so only the decimal-to-sbyte conversion can throw.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null1 = allowNull1 ? _columns[1].NullValue.decimalValue : new decimal(0);
				short resNV = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// 10 - 3.7m converts 3.7m to 3 and stores 7.
						res[i] = (short)(col1[i] - (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] - (sbyte)col2[i]);
				}
			}
		}
        /// <summary>
        /// sbyte minus decimal, stored as sbyte. The int difference can reach -255..255, which is
        /// wider than sbyte. In the default unchecked context the cast keeps the low 8 bits, so 100
        /// - (-100) = 200 is stored as -56.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal null1 = allowNull1 ? _columns[1].NullValue.decimalValue : new decimal(0);
                sbyte resNV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // Only the conversion of col2[i] is checked. The narrowing of the int
                        // difference is not.
                        res[i] = (sbyte)(col1[i] - (sbyte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - (sbyte)col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte minus decimal, stored as byte. In an unchecked context the low 8 bits are kept, so
        /// 5 - 10 = -5 is stored as 251.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal null1 = allowNull1 ? _columns[1].NullValue.decimalValue : new decimal(0);
                byte resNV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // A decimal col2 value such as 10.9m becomes 10 before the subtraction, so
                        // 5 - 10.9m also yields 251.
                        res[i] = (byte)(col1[i] - (sbyte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - (sbyte)col2[i]);
                }
            }
        }
		internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null1 = allowNull1 ? _columns[1].NullValue.decimalValue : new decimal(0);
				char resNV = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// The code unit comes from the whole-number difference left after col2[i]
						// has been truncated to sbyte.
						res[i] = (char)(col1[i] - (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] - (sbyte)col2[i]);
				}
			}
		}
        /// <summary>
        /// sbyte minus decimal, stored as double. The int difference converts exactly, but any
        /// fraction in col2[i] is already gone: 10 - 3.7m stores 7.0, not 6.3.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal null1 = allowNull1 ? _columns[1].NullValue.decimalValue : new decimal(0);
                double resNV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The double cast widens an int whose magnitude is at most 255, so no
                        // precision is lost here.
                        res[i] = (double)(col1[i] - (sbyte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] - (sbyte)col2[i]);
                }
            }
        }
        /// <summary>
        /// sbyte minus decimal, stored as float. Every int in -255..255 is exactly representable as
        /// float.
        /// </summary>
        internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
                decimal null1 = allowNull1 ? _columns[1].NullValue.decimalValue : new decimal(0);
                float resNV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The only possible exception in this row is the decimal-to-sbyte
                        // conversion of col2[i].
                        res[i] = (float)(col1[i] - (sbyte)col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] - (sbyte)col2[i]);
                }
            }
        }
		/// <summary>
		/// sbyte minus decimal, stored as decimal. The result still goes through the sbyte
		/// conversion of col2[i], so it is always a whole number in -255..255: 10 - 3.7m stores 7m,
		/// not 6.3m.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				sbyte null0 = allowNull0 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal null1 = allowNull1 ? _columns[1].NullValue.decimalValue : new decimal(0);
				decimal resNV = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// The final decimal cast from int is exact. Values of col2 outside the
						// sbyte range throw before this cast is reached.
						res[i] = (decimal)(col1[i] - (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] - (sbyte)col2[i]);
				}
			}
		}
        /// <summary>
        /// byte minus long, stored as long. col1[i] is promoted to long and the cast changes
        /// nothing: 3 - 10 stores -7.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                // The col1 sentinel is read as byteValue, so it compares directly with col1's byte
                // elements.
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                long null1 = allowNull1 ? _columns[1].NullValue.longValue : (long)0;
                long resNV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The subtraction is done in 64-bit arithmetic. In an unchecked context, a
                        // difference that exceeds the long range wraps.
                        res[i] = (long)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// byte minus long, stored as int. In an unchecked context the long difference keeps its
        /// low 32 bits, so 0 - 3000000000 is stored as 1294967296.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                long null1 = allowNull1 ? _columns[1].NullValue.longValue : (long)0;
                int resNV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // Differences within the int range are stored unchanged, for example 200 -
                        // 50 = 150.
                        res[i] = (int)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }
		/// <summary>
		/// byte minus long, stored as short. In an unchecked context the low 16 bits are kept, so 0
		/// - 40000 is stored as 25536.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
				long null1 = allowNull1 ? _columns[1].NullValue.longValue : (long)0;
				short resNV = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// Only differences in -32768..32767 survive the cast unchanged.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// byte minus long, stored as sbyte. In an unchecked context the low 8 bits are kept, so
		/// 200 - 0 = 200 is stored as -56.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
				long null1 = allowNull1 ? _columns[1].NullValue.longValue : (long)0;
				sbyte resNV = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// Differences in -128..127, such as 20 - 30 = -10, are stored unchanged.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// byte minus long, stored as byte. In an unchecked context the low 8 bits are kept, so 5 -
		/// 10 = -5 is stored as 251.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
				long null1 = allowNull1 ? _columns[1].NullValue.longValue : (long)0;
				byte resNV = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// The null sentinel and the computed values share the byte range. A
						// computed value can therefore equal resNV, and the stored result alone
						// does not distinguish it from a null row.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// byte minus long, stored as char. In an unchecked context the low 16 bits become the code
		/// unit, so 200 - 135 = 65 stores 'A'.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
				long null1 = allowNull1 ? _columns[1].NullValue.longValue : (long)0;
				char resNV = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}
        /// <summary>
        /// byte minus long, stored as double. Differences up to 2^53 in magnitude convert exactly.
        /// Larger ones round to the nearest double.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                long null1 = allowNull1 ? _columns[1].NullValue.longValue : (long)0;
                double resNV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The rounding happens after the exact long subtraction, so only the final
                        // value loses precision.
                        res[i] = (double)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// byte minus long, stored as float. Only magnitudes up to 2^24 are exact. 0 - 16777217 is
        /// stored as -16777216.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                long null1 = allowNull1 ? _columns[1].NullValue.longValue : (long)0;
                float resNV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The conversion from long to float rounds to the nearest representable
                        // float.
                        res[i] = (float)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// byte minus long, stored as decimal. Every long fits in decimal, so the stored value
        /// equals the long difference exactly.
        /// </summary>
        internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                long null1 = allowNull1 ? _columns[1].NullValue.longValue : (long)0;
                decimal resNV = _resultColumn.NullValue.decimalValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // No OverflowException can arise in this cast, since decimal's range
                        // covers all of long.
                        res[i] = (decimal)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (decimal)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// byte minus int, stored as long. The subtraction runs in int and is widened only
        /// afterwards: 7 - 10 = -3 becomes -3L. The result is therefore limited to what an int
        /// subtraction yields.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                int null1 = allowNull1 ? _columns[1].NullValue.intValue : (int)0;
                long resNV = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // Widening an int result to long keeps the value unchanged.
                        res[i] = (long)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (long)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// byte minus int, stored as int. col1[i] is promoted to int, and the cast is a no-op: 100
        /// - 250 stores -150.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, int[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                int null1 = allowNull1 ? _columns[1].NullValue.intValue : (int)0;
                int resNV = _resultColumn.NullValue.intValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The int subtraction wraps when unchecked if its result exceeds the int
                        // range.
                        res[i] = (int)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (int)(col1[i] - col2[i]);
                }
            }
        }
		/// <summary>
		/// byte minus int, stored as short. In an unchecked context the low 16 bits are kept, so 0
		/// - 40000 is stored as 25536.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull0 = _columns[0].AllowNull;
				bool allowNull1 = _columns[1].AllowNull;
				byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
				int null1 = allowNull1 ? _columns[1].NullValue.intValue : (int)0;
				short resNV = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
					{
						res[i] = resNV;
					}
					else
					{
						// Differences in -32768..32767 pass through unchanged.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}
        /// <summary>
        /// byte minus int, stored as sbyte. In an unchecked context the low 8 bits are kept, so 255
        /// - 127 = 128 is stored as -128.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                int null1 = allowNull1 ? _columns[1].NullValue.intValue : (int)0;
                sbyte resNV = _resultColumn.NullValue.sbyteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // A difference such as 10 - 20 = -10 lies within -128..127 and is stored
                        // unchanged.
                        res[i] = (sbyte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (sbyte)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// byte minus int, stored as byte. In an unchecked context the low 8 bits are kept, so 255
        /// - (-1) = 256 is stored as 0.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                int null1 = allowNull1 ? _columns[1].NullValue.intValue : (int)0;
                byte resNV = _resultColumn.NullValue.byteValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // Only differences in 0..255 survive unchanged.
                        res[i] = (byte)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (byte)(col1[i] - col2[i]);
                }
            }
        }
        internal override void Op(byte[] col1, int[] col2, char[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                int null1 = allowNull1 ? _columns[1].NullValue.intValue : (int)0;
                char resNV = _resultColumn.NullValue.charValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The cast does no range check, so any int difference yields some code
                        // unit.
                        res[i] = (char)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (char)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// byte minus int, stored as double. Every int converts exactly to double, so the stored
        /// value equals the int difference.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, double[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                int null1 = allowNull1 ? _columns[1].NullValue.intValue : (int)0;
                double resNV = _resultColumn.NullValue.doubleValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // Any wrapping in the int subtraction has already happened before this
                        // widening.
                        res[i] = (double)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    res[i] = (double)(col1[i] - col2[i]);
                }
            }
        }
        /// <summary>
        /// byte minus int, stored as float. Magnitudes above 2^24 round to the nearest float: 0 -
        /// 16777217 is stored as -16777216.
        /// </summary>
        internal override void Op(byte[] col1, int[] col2, float[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull0 = _columns[0].AllowNull;
                bool allowNull1 = _columns[1].AllowNull;
                byte null0 = allowNull0 ? _columns[0].NullValue.byteValue : (byte)0;
                int null1 = allowNull1 ? _columns[1].NullValue.intValue : (int)0;
                float resNV = _resultColumn.NullValue.floatValue;
                for (int i = 0; i < count; i++)
                {
                    if (allowNull0 && (null0 == col1[i]) || allowNull1 && (null1 == col2[i]))
                    {
                        res[i] = resNV;
                    }
                    else
                    {
                        // The conversion from int to float is implicit in C#, so this cast only
                        // makes the rounding visible.
                        res[i] = (float)(col1[i] - col2[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // The unchecked loop applies the same int-to-float rounding to every row,
                    // including rows that hold sentinel values.
                    res[i] = (float)(col1[i] - col2[i]);
                }
            }
        }
    }
}
