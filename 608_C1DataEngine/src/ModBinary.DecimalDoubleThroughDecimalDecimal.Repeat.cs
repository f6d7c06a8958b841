/*
 * Computes the element-wise remainder of two columns whose left operand is decimal and whose right
 * operand is double, float or decimal, and writes the results in the requested result type. When
 * nulls are allowed, each overload reads both columns' null flags and sentinels once, then writes
 * the result column's sentinel wherever either operand equals its own sentinel. Mixed-type
 * overloads convert the decimal to the other operand's floating type before taking the remainder.
 * Decimal-decimal overloads take the remainder in decimal and convert afterwards. Every loop stops
 * once the cancellation flag is set, which leaves later result slots unwritten.
 */
#region Using directives

using System.Reflection;


#endregion

namespace C1.DataEngine
{
	#region ** ModBinary
    /// <summary>
    /// Remainder operation built on BinaryOperation. Each Op overload handles one combination of
    /// operand and result array types, using the inherited _allowNull, _columns, _resultColumn and
    /// _cancelled members. _columns[0] supplies the null settings for col1 and _columns[1] those
    /// for col2.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ModBinary
	: BinaryOperation
	{
        /// <summary>
        /// decimal % double into char. col1 is converted to double, the remainder is taken in
        /// double, and the result is truncated toward zero to a char code. Example: 7.5m and 2.0
        /// give 1.5, which is stored as (char)1. A zero divisor gives NaN in double arithmetic
        /// rather than an exception.
        /// </summary>
        internal override void Op( decimal [] col1, double [] col2, char [] res, int count )
        {
            int i;
            // When this is false, no operand is compared against any sentinel, so sentinel values
            // are divided like ordinary data.
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                // A column that disallows nulls gets 0 as a placeholder. It is never compared,
                // because the AllowNull test short-circuits first, so a genuine zero operand is
                // not mistaken for null.
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                // The sentinel for null rows comes from the result column in the result's own
                // element type, so null rows involve no arithmetic or conversion.
                char nullValue = _resultColumn.NullValue.charValue;
                
                // i < count bounds the work, so elements past count are untouched, and a count of
                // 0 writes nothing. _cancelled is re-read on every iteration, so cancelling
                // mid-run leaves res[i] onward holding whatever they held before.
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    // The null test above compares each operand in its own type before any
					    // conversion, so the decimal sentinel is matched exactly even where
					    // converting to double would round it.
					    res[i] = (char)((double)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		// Path with no per-element null checks; the arithmetic is the same as in the
        		// nullable branch.
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (char)((double)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % double into double. The double remainder is stored unchanged, and the outer
        /// cast has no effect. Example: -7.5m and 2.0 give -1.5, because the sign follows the
        /// dividend. A zero divisor stores NaN.
        /// </summary>
        internal override void Op( decimal [] col1, double [] col2, double [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (double)((double)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (double)((double)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % double into float. The remainder is computed in double and then narrowed, so
        /// 10m and 3.0 give 1.0, stored as 1f. Double results too large for float become infinity
        /// when narrowed.
        /// </summary>
        internal override void Op( decimal [] col1, double [] col2, float [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                float nullValue = _resultColumn.NullValue.floatValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (float)((double)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (float)((double)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % double into decimal. Converting the double remainder back to decimal throws
        /// OverflowException when it is NaN, infinite or outside decimal's range, so a zero divisor
        /// ends the call with an exception instead of a value. Example: 7.25m and 2.0 give 1.25m.
        /// </summary>
        internal override void Op( decimal [] col1, double [] col2, decimal [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : (double)0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    // If the conversion here throws, elements before i have already been
					    // written and later ones are not.
					    res[i] = (decimal)((double)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (decimal)((double)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % float into long. col1 is narrowed to float first, so decimals with more digits
        /// than float holds are rounded before the remainder. Example: 7.5m and 2f give 1.5f, which
        /// is truncated to 1.
        /// </summary>
        internal override void Op( decimal [] col1, float [] col2, long [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                // col2's sentinel is read as float to match the element type it is compared
                // against.
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                long nullValue = _resultColumn.NullValue.longValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    // The (float) cast binds to col1[i] before % applies, so both operands are
					    // float and the remainder uses float arithmetic.
					    res[i] = (long)((float)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (long)((float)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % float into int. The float remainder is truncated toward zero. Example: -7.5m
        /// and 2f give -1.5f, which is stored as -1.
        /// </summary>
        internal override void Op( decimal [] col1, float [] col2, int [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                int nullValue = _resultColumn.NullValue.intValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (int)((float)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (int)((float)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % float into short. Example: 100.5m and 7f give 2.5f, which is stored as 2.
        /// </summary>
        internal override void Op( decimal [] col1, float [] col2, short [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                short nullValue = _resultColumn.NullValue.shortValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (short)((float)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (short)((float)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % float into sbyte. Example: -9m and 4f give -1f, which is stored as -1.
        /// </summary>
        internal override void Op( decimal [] col1, float [] col2, sbyte [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (sbyte)((float)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (sbyte)((float)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % float into byte. Narrowing happens after the remainder, so only the remainder
        /// has to fit, not col1. Example: 1000m and 7f give 6f, which is stored as 6.
        /// </summary>
        internal override void Op( decimal [] col1, float [] col2, byte [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (byte)((float)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (byte)((float)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % float into char. The remainder is truncated to a char code. Example: 66.5m and
        /// 100f give 66.5f, which is stored as code 66.
        /// </summary>
        internal override void Op( decimal [] col1, float [] col2, char [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                char nullValue = _resultColumn.NullValue.charValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (char)((float)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (char)((float)col1[i] % col2[i]);
				}
			}
		}
        internal override void Op( decimal [] col1, float [] col2, double [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    // The second (float) cast applies to col1[i], not to the remainder. The
					    // float result is widened to double implicitly on assignment.
					    res[i] = (float)(float)col1[i] % col2[i];
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (float)(float)col1[i] % col2[i];
				}
			}
		}
        /// <summary>
        /// decimal % float into float. The float remainder is stored directly, and a zero divisor
        /// stores NaN.
        /// </summary>
        internal override void Op( decimal [] col1, float [] col2, float [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                float nullValue = _resultColumn.NullValue.floatValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (float)((float)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (float)((float)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % float into decimal. The float remainder converts back exactly when
        /// representable, for example 7.5m and 2f give 1.5m. NaN or infinity from a zero divisor
        /// throws OverflowException on conversion.
        /// </summary>
        internal override void Op( decimal [] col1, float [] col2, decimal [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                float col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : (float)0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (decimal)((float)col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (decimal)((float)col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % decimal into long. The remainder is exact in decimal, and converting to long
        /// truncates toward zero, throwing OverflowException when out of range. Example: 7.9m and
        /// 3m give 1.9m, which is stored as 1.
        /// </summary>
        internal override void Op( decimal [] col1, decimal [] col2, long [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                // If this sentinel is 0, zero divisors are caught by the null test and get the
                // null value. Otherwise they reach the remainder and throw DivideByZeroException.
                decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                long nullValue = _resultColumn.NullValue.longValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    // Unlike double or float division, decimal % with a zero divisor throws
					    // DivideByZeroException, which ends the call after earlier elements have
					    // been written.
					    res[i] = (long)(col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % decimal into int. Example: -10.5m and 4m give -2.5m, which is truncated toward
        /// zero to -2.
        /// </summary>
        internal override void Op( decimal [] col1, decimal [] col2, int [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                int nullValue = _resultColumn.NullValue.intValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (int)(col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % decimal into short. Decimal-to-short conversion checks the range itself, so an
        /// out-of-range value throws OverflowException even in unchecked code. Because a remainder
        /// is smaller in magnitude than its divisor, this can only happen when the divisor's
        /// magnitude exceeds 32768.
        /// </summary>
        internal override void Op( decimal [] col1, decimal [] col2, short [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                short nullValue = _resultColumn.NullValue.shortValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (short)(col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % decimal into sbyte. Example: 20m and 7m give 6m, stored as 6, while -20m and
        /// 7m give -6m, stored as -6.
        /// </summary>
        internal override void Op( decimal [] col1, decimal [] col2, sbyte [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                sbyte nullValue = _resultColumn.NullValue.sbyteValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (sbyte)(col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % decimal into byte. A remainder that is still negative after truncation throws
        /// OverflowException; -20m and 7m give -6m and throw. -0.5m truncates to 0 and stores 0.
        /// </summary>
        internal override void Op( decimal [] col1, decimal [] col2, byte [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                byte nullValue = _resultColumn.NullValue.byteValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (byte)(col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % decimal into char. The conversion is range-checked to 0 through 65535 and
        /// throws OverflowException outside it. Example: 70m and 100m give 70m, which is stored as
        /// code 70.
        /// </summary>
        internal override void Op( decimal [] col1, decimal [] col2, char [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                char nullValue = _resultColumn.NullValue.charValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (char)(col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % decimal into double. The remainder is exact in decimal and is converted only
        /// once. Example: 0.3m and 0.2m give exactly 0.1m, which becomes the double nearest 0.1,
        /// whereas taking 0.3 % 0.2 in double gives 0.09999999999999998.
        /// </summary>
        internal override void Op( decimal [] col1, decimal [] col2, double [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                double nullValue = _resultColumn.NullValue.doubleValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    // The parentheses keep the remainder inside the casts, so the decimal
					    // arithmetic happens before any conversion, unlike the float-operand
					    // overloads; the repeated (double) is a no-op.
					    res[i] = (double)(double)(col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (double)(double)(col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % decimal into float. The exact decimal remainder is rounded to the nearest
        /// float when stored.
        /// </summary>
        internal override void Op( decimal [] col1, decimal [] col2, float [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                float nullValue = _resultColumn.NullValue.floatValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    res[i] = (float)(float)(col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (float)(float)(col1[i] % col2[i]);
				}
			}
		}
        /// <summary>
        /// decimal % decimal into decimal. No conversion happens, and the outer cast is a no-op. A
        /// zero divisor that is not col2's sentinel throws DivideByZeroException, leaving earlier
        /// elements written.
        /// </summary>
        internal override void Op( decimal [] col1, decimal [] col2, decimal [] res, int count )
        {
            int i;
            if( _allowNull )
            {
                // get null values once
                bool col1AllowNull = _columns[0].AllowNull;
                bool col2AllowNull = _columns[1].AllowNull;
                decimal col1Null = col1AllowNull ? _columns[0].NullValue.decimalValue : (decimal)0;
                decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : (decimal)0;
                decimal nullValue = _resultColumn.NullValue.decimalValue;
                
                for( i = 0; i < count && ! _cancelled; i++ )
                {
                    // and check if any is null
                    if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
                        res[i] = nullValue;
                    else
                    {
					    // Example: 10.75m and 2.5m give 0.75m, kept exactly.
					    res[i] = (decimal)(col1[i] % col2[i]);
                    }
	            }
	        }
        else
			{
        		for( i=0; i<count && ! _cancelled; i++ )
        		{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}
    }
	#endregion
}
