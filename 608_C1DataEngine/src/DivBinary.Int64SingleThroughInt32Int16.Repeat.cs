/*
 * Divides one column of values by another, element by element, writing the quotient for positions
 * 0 to count-1 into a result array of the requested element type. Every Op overload takes the same
 * two paths: when _allowNull is set it reads the null sentinel of each input column that allows
 * nulls and of the result column, then writes the result sentinel wherever either operand equals
 * its own sentinel; otherwise it divides every element. The quotient is computed in the operands'
 * own arithmetic and only then converted, so integer operands divide with truncation before any
 * widening to double, float or decimal. Both loops read _cancelled before every element and stop
 * at the first true value, leaving the remaining result slots as they were.
 */
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DivBinary : BinaryOperation
	{
    	/// <summary>
    	/// Divides a long column by a float column into decimal results. The long is converted to
    	/// float before dividing, so values past 2^24 can lose precision: 16777217 becomes 16777216
    	/// first. Float division by 0.0f does not throw; it gives infinity or NaN, and converting
    	/// those to decimal, or any quotient beyond decimal's range, throws OverflowException.
    	/// </summary>
    	internal override void Op(long[] col1, float[] col2, decimal[] res, int count)
    	{
            if (_allowNull)
            {
                // Only a column that reports AllowNull gets its sentinel read; the other gets a
                // placeholder 0, which the c1an and c2an guards in the loop keep from ever being
                // compared.
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                var col2nv = c2an ? _columns[1].NullValue.floatValue : 0.0f;
                // The result sentinel is read once, before the loop, and copied into every slot
                // whose row counts as null.
                var nullvalue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    // _cancelled is read before every element, so a stop leaves slots i through
                    // count-1 untouched rather than cleared.
                    if (_cancelled) break;
                    // A row is null when either operand equals its own column's sentinel; the
                    // division is then skipped, so a divisor equal to the sentinel is never
                    // divided by.
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // The decimal cast applies to the finished float quotient, so 1 / 3f stores
                    // the float's rounded value, about 0.3333333, not a 28-digit decimal.
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                // Without null handling every element is divided, including values that happen to
                // equal a column's sentinel.
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    // The long-to-float conversion happens per element here too, so the same
                    // precision and infinity rules apply.
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
        }

    	/// <summary>
    	/// Divides long by decimal into long. The long operand is widened to decimal exactly, so
    	/// the division keeps decimal precision until the truncating cast below.
    	/// </summary>
    	internal override void Op(long[] col1, decimal[] col2, long[] res, int count)
    	{
            if (_allowNull)
            {
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                // The decimal sentinel is compared by value, so 0m and 0.00m count as the same
                // sentinel.
                var col2nv = c2an ? _columns[1].NullValue.decimalValue : 0.0m;
                // The result sentinel is a long taken from the result column and is independent of
                // the input sentinels.
                var nullvalue = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // The division runs in decimal and the quotient is truncated toward zero, so
                    // 7 / 2.9m gives 2. Only a divisor of 0m throws DivideByZeroException.
                    res[i] = (long)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    // Same truncating conversion as the null-aware path, applied to every element.
                    res[i] = (long)(col1[i] / col2[i]);
                }
            }
        }

    	/// <summary>
    	/// Divides long by decimal into int; the int conversion of a decimal truncates toward zero,
    	/// so -7 / 2m, which is -3.5m, stores -3.
    	/// </summary>
    	internal override void Op(long[] col1, decimal[] col2, int[] res, int count)
    	{
            if (_allowNull)
            {
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                var col2nv = c2an ? _columns[1].NullValue.decimalValue : 0.0m;
                var nullvalue = _resultColumn.NullValue.intValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // The decimal quotient is narrowed after the division; one out of range, such
                    // as 5000000000 / 1m, throws OverflowException.
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    res[i] = (int)(col1[i] / col2[i]);
                }
            }
        }

    	/// <summary>
    	/// Divides long by decimal into short; conversion from decimal is range-checked whatever
    	/// the build's overflow setting, so a bad quotient throws instead of wrapping.
    	/// </summary>
    	internal override void Op(long[] col1, decimal[] col2, short[] res, int count)
    	{
            if (_allowNull)
            {
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                var col2nv = c2an ? _columns[1].NullValue.decimalValue : 0.0m;
                var nullvalue = _resultColumn.NullValue.shortValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // A quotient out of range, such as 70000, throws OverflowException.
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    res[i] = (short)(col1[i] / col2[i]);
                }
            }
        }

    	/// <summary>
    	/// Divides long by decimal into sbyte. Fractional quotients are truncated before the range
    	/// check, so 127.9m stores 127 and -128.5m stores -128.
    	/// </summary>
    	internal override void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
    	{
            if (_allowNull)
            {
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                var col2nv = c2an ? _columns[1].NullValue.decimalValue : 0.0m;
                var nullvalue = _resultColumn.NullValue.sbyteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // A quotient out of range, such as 200, throws OverflowException.
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    res[i] = (sbyte)(col1[i] / col2[i]);
                }
            }
        }

    	/// <summary>
    	/// Divides long by decimal into byte, whose range is 0 to 255; the fraction is cut before
    	/// the range check, so 255.9m stores 255.
    	/// </summary>
    	internal override void Op(long[] col1, decimal[] col2, byte[] res, int count)
    	{
            if (_allowNull)
            {
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                var col2nv = c2an ? _columns[1].NullValue.decimalValue : 0.0m;
                var nullvalue = _resultColumn.NullValue.byteValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // A quotient out of range, such as 300 or -1, throws OverflowException.
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    res[i] = (byte)(col1[i] / col2[i]);
                }
            }
        }

    	/// <summary>
    	/// Divides long by decimal into char; the truncated quotient must fit 0 to 65535, so 65.5m
    	/// stores 'A'.
    	/// </summary>
    	internal override void Op(long[] col1, decimal[] col2, char[] res, int count)
    	{
            if (_allowNull)
            {
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                var col2nv = c2an ? _columns[1].NullValue.decimalValue : 0.0m;
                var nullvalue = _resultColumn.NullValue.charValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // The quotient becomes a UTF-16 code unit; -1 throws OverflowException.
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    res[i] = (char)(col1[i] / col2[i]);
                }
            }
        }

    	/// <summary>
    	/// Divides long by decimal into double; the decimal-to-double conversion rounds to the
    	/// nearest double, so quotients that decimal holds exactly, such as 0.1m, become close
    	/// binary approximations.
    	/// </summary>
    	internal override void Op(long[] col1, decimal[] col2, double[] res, int count)
    	{
            if (_allowNull)
            {
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                var col2nv = c2an ? _columns[1].NullValue.decimalValue : 0.0m;
                var nullvalue = _resultColumn.NullValue.doubleValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // The division runs in decimal, so 7 / 2.9m stores about 2.41.
                    res[i] = (double)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    res[i] = (double)(col1[i] / col2[i]);
                }
            }
        }

    	/// <summary>
    	/// Divides long by decimal into float; only about seven significant digits survive, so a
    	/// quotient of 123456789m stores 123456792.
    	/// </summary>
    	internal override void Op(long[] col1, decimal[] col2, float[] res, int count)
    	{
            if (_allowNull)
            {
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                var col2nv = c2an ? _columns[1].NullValue.decimalValue : 0.0m;
                var nullvalue = _resultColumn.NullValue.floatValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // The decimal quotient is converted to float, so 7 / 2.9m stores about 2.41.
                    res[i] = (float)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    res[i] = (float)(col1[i] / col2[i]);
                }
            }
        }

    	/// <summary>
    	/// Divides long by decimal into decimal; the cast changes nothing, and a quotient beyond
    	/// decimal's range, such as long.MaxValue / 0.0000000001m, throws OverflowException.
    	/// </summary>
    	internal override void Op(long[] col1, decimal[] col2, decimal[] res, int count)
    	{
            if (_allowNull)
            {
                bool c1an = _columns[0].AllowNull;
                bool c2an = _columns[1].AllowNull;
                var col1nv = c1an ? _columns[0].NullValue.longValue : 0L;
                var col2nv = c2an ? _columns[1].NullValue.decimalValue : 0.0m;
                var nullvalue = _resultColumn.NullValue.decimalValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
                    {
                        res[i] = nullvalue;
                        continue;
                    }

                    // The division runs in decimal, so 7 / 2.9m stores about 2.41m.
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled) break;
                    res[i] = (decimal)(col1[i] / col2[i]);
                }
            }
        }

		/// <summary>
		/// Divides int by long into long. The int operand is widened to long, so int.MinValue / -1L
		/// gives 2147483648 without overflow; integer division truncates toward zero, so -7 / 2 is
		/// -3, and a zero divisor throws DivideByZeroException.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool c1an = _columns[0].AllowNull;
				bool c2an = _columns[1].AllowNull;
				// col1nv stays an int and col2nv a long, matching their arrays, so each sentinel
				// comparison is made in the column's own type.
				var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
				var col2nv = c2an ? _columns[1].NullValue.longValue : 0L;
				var nullvalue = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if (_cancelled) break;
					if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}

					// int divided by long yields long, so no cast is needed.
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				// This path makes no sentinel comparisons at all.
				for (int i = 0; i < count; i++)
				{
					if (_cancelled) break;
					res[i] = col1[i] / col2[i];
				}
			}
		}

    	/// <summary>
    	/// Divides int by long into int. The long quotient is narrowed by cast; when arithmetic is
    	/// unchecked, the C# default, only int.MinValue / -1L, which is 2147483648, exceeds int and
    	/// wraps to int.MinValue.
    	/// </summary>
    	internal override void Op(int[] col1, long[] col2, int[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.longValue : 0L;
    			var nullvalue = _resultColumn.NullValue.intValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				// Short-circuit evaluation means a column that does not allow null is never
    				// compared with its placeholder 0, so genuine zeros there are divided.
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (int)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (int)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by long into short. Under unchecked conversion the quotient keeps its low 16
    	/// bits, so 70000 / 1 stores 4464 rather than throwing as the decimal overloads do.
    	/// </summary>
    	internal override void Op(int[] col1, long[] col2, short[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.longValue : 0L;
    			var nullvalue = _resultColumn.NullValue.shortValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (short)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (short)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by long into sbyte; an unchecked cast keeps the low 8 bits, so a quotient of
    	/// 200 stores -56.
    	/// </summary>
    	internal override void Op(int[] col1, long[] col2, sbyte[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.longValue : 0L;
    			var nullvalue = _resultColumn.NullValue.sbyteValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (sbyte)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (sbyte)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by long into byte; an unchecked cast maps a quotient of -1 to 255 and 256 to
    	/// 0.
    	/// </summary>
    	internal override void Op(int[] col1, long[] col2, byte[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.longValue : 0L;
    			var nullvalue = _resultColumn.NullValue.byteValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (byte)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (byte)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by long into char; an unchecked cast keeps the low 16 bits, so a quotient of
    	/// 65 stores 'A' and -1 stores U+FFFF.
    	/// </summary>
    	internal override void Op(int[] col1, long[] col2, char[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.longValue : 0L;
    			var nullvalue = _resultColumn.NullValue.charValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (char)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (char)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by long into double. The division is integral and finishes before the
    	/// implicit widening, so 7 / 2L stores 3.0, not 3.5.
    	/// </summary>
    	internal override void Op(int[] col1, long[] col2, double[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.longValue : 0L;
    			var nullvalue = _resultColumn.NullValue.doubleValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				// The long quotient converts implicitly to double; the conversion is exact
    				// here because an int dividend keeps the quotient within about 2^31.
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by long into float. The long quotient is widened to float afterwards, so 7 /
    	/// 2L stores 3, and quotients above 16777216 may round, for example 16777217 to 16777216.
    	/// </summary>
    	internal override void Op(int[] col1, long[] col2, float[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.longValue : 0L;
    			var nullvalue = _resultColumn.NullValue.floatValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				// Implicit long-to-float conversion; this is where rounding can occur.
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by long into decimal; the truncated long quotient converts to decimal
    	/// exactly, so 7 / 2L stores 3m rather than 3.5m.
    	/// </summary>
    	internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.longValue : 0L;
    			var nullvalue = _resultColumn.NullValue.decimalValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (decimal)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (decimal)(col1[i] / col2[i]);
    			}
    		}
    	}
    
    	/// <summary>
    	/// Divides int by int into long. Both operands stay int, so the quotient is computed in int
    	/// and only then widened; int.MinValue / -1 overflows inside the division, which .NET
    	/// raises as an ArithmeticException even though a long could hold 2147483648.
    	/// </summary>
    	internal override void Op(int[] col1, int[] col2, long[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.intValue : 0;
    			var nullvalue = _resultColumn.NullValue.longValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				// int / int yields an int, assigned to the long slot by implicit widening.
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by int into int with no cast; the quotient truncates toward zero, so -7 / 2
    	/// is -3, and a zero divisor throws DivideByZeroException.
    	/// </summary>
    	internal override void Op(int[] col1, int[] col2, int[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.intValue : 0;
    			var nullvalue = _resultColumn.NullValue.intValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by int into short; unchecked narrowing keeps the low 16 bits, so 140000 / 2
    	/// stores 4464.
    	/// </summary>
    	internal override void Op(int[] col1, int[] col2, short[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.intValue : 0;
    			var nullvalue = _resultColumn.NullValue.shortValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (short)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (short)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by int into sbyte; unchecked narrowing turns a quotient of 130 into -126.
    	/// </summary>
    	internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.intValue : 0;
    			var nullvalue = _resultColumn.NullValue.sbyteValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (sbyte)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (sbyte)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by int into byte; unchecked narrowing turns a quotient of -2 into 254.
    	/// </summary>
    	internal override void Op(int[] col1, int[] col2, byte[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.intValue : 0;
    			var nullvalue = _resultColumn.NullValue.byteValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (byte)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (byte)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by int into char; the quotient is taken as a UTF-16 code unit, so 130 / 2
    	/// stores 'A'.
    	/// </summary>
    	internal override void Op(int[] col1, int[] col2, char[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.intValue : 0;
    			var nullvalue = _resultColumn.NullValue.charValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (char)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (char)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by int into double; since int division happens first, 1 / 3 stores 0.0 and
    	/// 10 / 4 stores 2.0.
    	/// </summary>
    	internal override void Op(int[] col1, int[] col2, double[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.intValue : 0;
    			var nullvalue = _resultColumn.NullValue.doubleValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				// The double receives only the truncated int quotient, and every int converts
    				// to double exactly.
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by int into float; the int quotient converts to the nearest float, so 7 / 2
    	/// stores 3 and a quotient of 123456789 stores 123456792.
    	/// </summary>
    	internal override void Op(int[] col1, int[] col2, float[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.intValue : 0;
    			var nullvalue = _resultColumn.NullValue.floatValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by int into decimal; the decimal cast sees only the truncated int, so 10 / 4
    	/// stores 2m and no fractional digits are produced.
    	/// </summary>
    	internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.intValue : 0;
    			var nullvalue = _resultColumn.NullValue.decimalValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (decimal)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (decimal)(col1[i] / col2[i]);
    			}
    		}
    	}
    
    	/// <summary>
    	/// Divides int by short into long. The short divisor is promoted to int, so the quotient is
    	/// an int before widening; -7 / (short)2 gives -3 and a zero divisor throws
    	/// DivideByZeroException.
    	/// </summary>
    	internal override void Op(int[] col1, short[] col2, long[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.shortValue : (short)0;
    			var nullvalue = _resultColumn.NullValue.longValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				// Both comparisons promote to int, so a short value matches its short sentinel
    				// exactly.
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				// The int quotient widens implicitly to long.
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by short into int with no narrowing; int.MinValue divided by a short -1
    	/// overflows in the division itself, which .NET raises as an ArithmeticException.
    	/// </summary>
    	internal override void Op(int[] col1, short[] col2, int[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.shortValue : (short)0;
    			var nullvalue = _resultColumn.NullValue.intValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				// int / short yields int, so the quotient is stored without a cast.
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by short into short; dividing by a short does not keep the quotient within
    	/// short, so 100000 / (short)2 gives 50000, which an unchecked cast stores as -15536.
    	/// </summary>
    	internal override void Op(int[] col1, short[] col2, short[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.shortValue : (short)0;
    			var nullvalue = _resultColumn.NullValue.shortValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (short)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (short)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by short into sbyte; 1000 / (short)4 gives 250, which an unchecked cast
    	/// stores as -6.
    	/// </summary>
    	internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.shortValue : (short)0;
    			var nullvalue = _resultColumn.NullValue.sbyteValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (sbyte)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (sbyte)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by short into byte; 600 / (short)2 gives 300, which an unchecked cast stores
    	/// as 44.
    	/// </summary>
    	internal override void Op(int[] col1, short[] col2, byte[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.shortValue : (short)0;
    			var nullvalue = _resultColumn.NullValue.byteValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (byte)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (byte)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by short into char; 131072 / (short)2 gives 65536, which an unchecked cast
    	/// stores as U+0000.
    	/// </summary>
    	internal override void Op(int[] col1, short[] col2, char[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.shortValue : (short)0;
    			var nullvalue = _resultColumn.NullValue.charValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				res[i] = (char)(col1[i] / col2[i]);
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = (char)(col1[i] / col2[i]);
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by short into double; the int quotient widens exactly, so 9 / (short)2
    	/// stores 4.0.
    	/// </summary>
    	internal override void Op(int[] col1, short[] col2, double[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.shortValue : (short)0;
    			var nullvalue = _resultColumn.NullValue.doubleValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				// Implicit int-to-double conversion is exact for every int quotient.
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}

    	/// <summary>
    	/// Divides int by short into float; the truncated int quotient is converted, so 9 /
    	/// (short)2 stores 4, and only quotients beyond 2^24 can lose digits.
    	/// </summary>
    	internal override void Op(int[] col1, short[] col2, float[] res, int count)
    	{
    		if (_allowNull)
    		{
    			bool c1an = _columns[0].AllowNull;
    			bool c2an = _columns[1].AllowNull;
    			var col1nv = c1an ? _columns[0].NullValue.intValue : 0;
    			var col2nv = c2an ? _columns[1].NullValue.shortValue : (short)0;
    			var nullvalue = _resultColumn.NullValue.floatValue;
    
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				if ((c1an && col1nv == col1[i]) || (c2an && col2nv == col2[i]))
    				{
    					res[i] = nullvalue;
    					continue;
    				}
    
    				// Implicit int-to-float conversion rounds to the nearest representable float.
    				res[i] = col1[i] / col2[i];
    			}
    		}
    		else
    		{
    			for (int i = 0; i < count; i++)
    			{
    				if (_cancelled) break;
    				res[i] = col1[i] / col2[i];
    			}
    		}
    	}
    }
}
