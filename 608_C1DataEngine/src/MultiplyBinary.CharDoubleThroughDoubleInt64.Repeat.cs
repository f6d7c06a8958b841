/*
 * Multiplies two columns element by element into a third column. There are overloads for char with
 * double, float or decimal, and for double with long, each writing one of several result types
 * through a plain C# cast of the product. When CheckNulls is set, a row where an operand whose
 * AllowNull is true holds that operand's NullValue gets Result's NullValue instead of a product.
 * Without CheckNulls, markers are multiplied like ordinary values. Both loops stop before the
 * first index at which CancellationPending is true, and all three arrays must hold at least count
 * entries; a count of zero or less writes nothing.
 */
namespace C1.DataEngine {
    #pragma warning disable 1591

    // Binary Operator
    // Operator: *
	// Operand Set: [Char, Double], [Char, Single], [Char, Decimal], [Double, Int64]

    internal class MultiplyBinary : BinaryOperation {

        /// <summary>
        /// The char is widened to double and the double product is truncated toward zero by the int
        /// cast: 'A' (65) times 1.5 is 97.5, stored as 97. In an unchecked context, a product
        /// outside int range, or NaN, yields an unspecified int rather than an exception.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			// The plain loop in the else branch does not test for markers, so a marker value in
			// either column is multiplied like any other number.
			if (CheckNulls)
			{
			    // The flags and markers are read once per call, before the loop. When a flag is
			    // false, its marker is a placeholder 0 that the && test below never reaches.
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    double  y_missingVal  = flag2 ? Operands[1].NullValue.doubleValue : 0;
			    // Rows with a null operand get Result's marker rather than a product, so a marker
			    // in either column never reaches the multiply on this branch.
			    int _null = Result.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					// Cancellation is tested before each element, so res keeps its earlier
					// contents from index i onward.
					if (CancellationPending) break;
					// && binds tighter than ||, so each column is tested only when its own
					// AllowNull is set, and a match in either column makes the row null. The
					// double comparison is exact, so a value that differs from the marker only by
					// rounding is multiplied normally.
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (int)(col1[i] * col2[i] );
				}
			}
			else
			{
				// Cancellation is tested in the loop condition, which gives the same
				// stop-before-index-i behaviour as the null-checked loop.
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (int)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The product is truncated toward zero: 'A' times 2.5 is 162.5, stored as 162. Products
        /// beyond -32768..32767 give an unspecified short in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    double  y_missingVal  = flag2 ? Operands[1].NullValue.doubleValue : 0;
			    short _null = Result.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (short)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (short)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// 'A' times 1.5 is 97.5, stored as 97. 'A' times 2.0 is 130, which is above sbyte's 127,
        /// so the stored value is unspecified in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    double  y_missingVal  = flag2 ? Operands[1].NullValue.doubleValue : 0;
			    sbyte _null = Result.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (sbyte)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// 'A' times 0.5 is 32.5, stored as 32. A negative product such as 'A' times -1.0 is
        /// outside byte range and gives an unspecified byte in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    double  y_missingVal  = flag2 ? Operands[1].NullValue.doubleValue : 0;
			    byte _null = Result.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (byte)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (byte)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The double product is truncated to a UTF-16 code unit: 'A' times 1.5 is 97.5, which
        /// becomes 97, the letter 'a'.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    double  y_missingVal  = flag2 ? Operands[1].NullValue.doubleValue : 0;
			    char _null = Result.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (char)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (char)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The cast adds nothing here because the product is already double, so fractions are kept:
        /// 'A' times 1.5 stays 97.5.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    double  y_missingVal  = flag2 ? Operands[1].NullValue.doubleValue : 0;
			    double _null = Result.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (double)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (double)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The double product is rounded to the nearest float. A product too large for float
        /// becomes infinity rather than throwing.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    double  y_missingVal  = flag2 ? Operands[1].NullValue.doubleValue : 0;
			    float _null = Result.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (float)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (float)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The explicit double-to-decimal conversion throws OverflowException for NaN, infinity or
        /// a magnitude beyond decimal's range. The throw ends the loop with earlier res entries
        /// already written.
        /// </summary>
        internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    double  y_missingVal  = flag2 ? Operands[1].NullValue.doubleValue : 0;
			    decimal _null = Result.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (decimal)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (decimal)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The char is converted to float, which is exact because every char value is below 2^24,
        /// so only the multiply rounds. 'A' times 2.5f is 162.5f, stored as 162.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    // The float marker is compared exactly against each col2 value, with no tolerance.
			    float  y_missingVal  = flag2 ? Operands[1].NullValue.floatValue  : 0f;
			    long _null = Result.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (long)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (long)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// Truncation goes toward zero for negative products too: 'A' times -2.5f is -162.5, stored
        /// as -162.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    float  y_missingVal  = flag2 ? Operands[1].NullValue.floatValue  : 0f;
			    int _null = Result.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (int)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (int)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The float product is truncated to short. Values beyond short range are unspecified in an
        /// unchecked context.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    float  y_missingVal  = flag2 ? Operands[1].NullValue.floatValue  : 0f;
			    short _null = Result.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (short)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (short)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// 'A' times 2.5f is 162.5, which is outside sbyte range, so the stored value is
        /// unspecified in an unchecked context. 'A' times 1.5f gives 97.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    float  y_missingVal  = flag2 ? Operands[1].NullValue.floatValue  : 0f;
			    sbyte _null = Result.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (sbyte)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// 'A' times 2.5f is 162.5, stored as 162, which fits in byte. Negative products are
        /// outside byte range.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    float  y_missingVal  = flag2 ? Operands[1].NullValue.floatValue  : 0f;
			    byte _null = Result.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (byte)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (byte)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// 'A' times 1.5f is 97.5f, truncated to 97, the code unit 'a'.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    float  y_missingVal  = flag2 ? Operands[1].NullValue.floatValue  : 0f;
			    char _null = Result.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (char)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (char)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The product is computed as float and then widened to double. The widening is exact, so
        /// the stored value is the float product's value.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    float  y_missingVal  = flag2 ? Operands[1].NullValue.floatValue  : 0f;
			    double _null = Result.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (double)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (double)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The cast to float adds nothing here, since the product already has float type.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, float[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    float  y_missingVal  = flag2 ? Operands[1].NullValue.floatValue  : 0f;
			    float _null = Result.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (float)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (float)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The explicit float-to-decimal conversion throws OverflowException for NaN, infinity or a
        /// magnitude beyond decimal's range, stopping the loop partway.
        /// </summary>
        internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    float  y_missingVal  = flag2 ? Operands[1].NullValue.floatValue  : 0f;
			    decimal _null = Result.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (decimal)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (decimal)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The char is widened to decimal before multiplying, so the decimal's fraction is kept,
        /// and the decimal product is truncated toward zero when cast to long. For example, 'A'
        /// (65) times 2.7m is 175.5, stored as 175. A product beyond long range makes the
        /// conversion throw OverflowException, even in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    // Decimal equality compares values, not scale, so a marker of 1m also matches
			    // 1.00m in col2.
			    decimal  y_missingVal  = flag2 ? Operands[1].NullValue.decimalValue : 0;
			    long _null = Result.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					// The null test compares the original decimal value. A decimal null marker
					// with a fraction is therefore still found.
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (long)(col1[i] * col2[i] );
				}
			}
			else
			{
				// Decimal multiplication itself throws OverflowException when the product exceeds
				// decimal's range. The exception leaves res filled only up to the failing index.
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (long)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The decimal is converted to char before multiplying: the fraction is dropped, and a
        /// value outside 0..65535 throws OverflowException.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    decimal  y_missingVal  = flag2 ? Operands[1].NullValue.decimalValue : 0;
			    int _null = Result.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					// The marker test runs before col2[i] is converted to char, so a null marker
					// outside 0..65535, such as -1m, is caught here and never converted. In the
					// plain loop below, the same value throws.
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (int)(col1[i] * (char)col2[i] );
				}
			}
			else
			{
				// Both factors are chars, which C# multiplies as int: 'A' times 2.7m becomes 65 *
				// 2 = 130, not the 175 that the long overload gives. 65535 * 65535 exceeds int
				// range and wraps in an unchecked context.
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (int)(col1[i] * (char)col2[i] );
			}
		}

        /// <summary>
        /// The int product of two chars is cut to its low 16 bits: 'z' (122) times 300m is 36600,
        /// stored as -28936 in an unchecked context. The fraction of col2 is dropped first, as in
        /// the int overload.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    decimal  y_missingVal  = flag2 ? Operands[1].NullValue.decimalValue : 0;
			    short _null = Result.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (short)(col1[i] * (char)col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (short)(col1[i] * (char)col2[i] );
			}
		}

        /// <summary>
        /// The int product keeps only its low 8 bits as a signed value: 'A' times 3m is 195, stored
        /// as -61 in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    decimal  y_missingVal  = flag2 ? Operands[1].NullValue.decimalValue : 0;
			    sbyte _null = Result.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (sbyte)(col1[i] * (char)col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (sbyte)(col1[i] * (char)col2[i] );
			}
		}

        /// <summary>
        /// The int product keeps only its low 8 bits: 'A' times 5m is 325, stored as 69 in an
        /// unchecked context.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    decimal  y_missingVal  = flag2 ? Operands[1].NullValue.decimalValue : 0;
			    byte _null = Result.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (byte)(col1[i] * (char)col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (byte)(col1[i] * (char)col2[i] );
			}
		}

        /// <summary>
        /// The int product keeps its low 16 bits: 'A' times 1000m is 65000 and fits, while 'A'
        /// times 1100m is 71500, stored as 5964 in an unchecked context.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    decimal  y_missingVal  = flag2 ? Operands[1].NullValue.decimalValue : 0;
			    char _null = Result.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (char)(col1[i] * (char)col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (char)(col1[i] * (char)col2[i] );
			}
		}

        /// <summary>
        /// The fraction is lost before the multiply because col2 is first converted to char: 'A'
        /// times 2.7m gives 130.0 here, not the 175.5 of the decimal overload.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    decimal  y_missingVal  = flag2 ? Operands[1].NullValue.decimalValue : 0;
			    double _null = Result.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (double)(col1[i] * (char)col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (double)(col1[i] * (char)col2[i] );
			}
		}

        /// <summary>
        /// The int product is converted to float. It is exact up to 16777216 (2^24); larger
        /// products such as 65535 * 65535 are rounded to the nearest float.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    decimal  y_missingVal  = flag2 ? Operands[1].NullValue.decimalValue : 0;
			    float _null = Result.NullValue.floatValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (float)(col1[i] * (char)col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (float)(col1[i] * (char)col2[i] );
			}
		}

        /// <summary>
        /// The char is widened to decimal, so the decimal's fraction is kept. 'A' times 2.7m
        /// gives 175.5m.
        /// </summary>
        internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    char x_missingVal  = flag  ? Operands[0].NullValue.charValue   : (char)0;
			    // col1 is widened to decimal for the multiply, which throws OverflowException once
			    // the product exceeds decimal's range. With chars up to 65535, col2 magnitudes
			    // above roughly 1.2e24 can reach that limit.
			    decimal  y_missingVal  = flag2 ? Operands[1].NullValue.decimalValue : 0;
			    decimal _null = Result.NullValue.decimalValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (decimal)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (decimal)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The long is converted to double before the multiply, and above 2^53 it can lose low
        /// bits: 9007199254740993 times 1.0 comes back as 9007199254740992. The double product is
        /// then truncated toward zero, and an out-of-range product is unspecified in an unchecked
        /// context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, long[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    double x_missingVal  = flag ? Operands[0].NullValue.doubleValue : (double)0d;
			    // The long marker is compared as an exact integer, while the double marker for
			    // col1 is compared with exact floating-point equality.
			    long  y_missingVal  = flag2 ? Operands[1].NullValue.longValue : (long)0L;
			    long _null = Result.NullValue.longValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (long)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (long)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// 2.5 times 3 is 7.5, stored as 7, and -2.5 times 3 is -7.5, stored as -7, because the
        /// cast truncates toward zero.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, int[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    double x_missingVal  = flag ? Operands[0].NullValue.doubleValue : (double)0d;
			    long  y_missingVal  = flag2 ? Operands[1].NullValue.longValue : (long)0L;
			    int _null = Result.NullValue.intValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (int)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (int)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The double product is truncated toward zero to short. Values outside -32768..32767 are
        /// unspecified in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, short[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    double x_missingVal  = flag ? Operands[0].NullValue.doubleValue : (double)0d;
			    long  y_missingVal  = flag2 ? Operands[1].NullValue.longValue : (long)0L;
			    short _null = Result.NullValue.shortValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (short)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (short)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// 42.5 times 2 is 85, which fits in sbyte. Products beyond -128..127 are unspecified in an
        /// unchecked context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    double x_missingVal  = flag ? Operands[0].NullValue.doubleValue : (double)0d;
			    long  y_missingVal  = flag2 ? Operands[1].NullValue.longValue : (long)0L;
			    sbyte _null = Result.NullValue.sbyteValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (sbyte)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (sbyte)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// Negative products, such as -1.0 times 5, fall outside byte range and give an unspecified
        /// byte in an unchecked context.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, byte[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    double x_missingVal  = flag ? Operands[0].NullValue.doubleValue : (double)0d;
			    long  y_missingVal  = flag2 ? Operands[1].NullValue.longValue : (long)0L;
			    byte _null = Result.NullValue.byteValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (byte)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (byte)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// The truncated product becomes a UTF-16 code unit: 32.5 times 2 is 65, stored as 'A'.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, char[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    double x_missingVal  = flag ? Operands[0].NullValue.doubleValue : (double)0d;
			    long  y_missingVal  = flag2 ? Operands[1].NullValue.longValue : (long)0L;
			    char _null = Result.NullValue.charValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (char)(col1[i] * col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (char)(col1[i] * col2[i] );
			}
		}

        /// <summary>
        /// No narrowing occurs, so the result equals a double multiply of col1 by the
        /// double-converted long, including the precision loss for longs above 2^53.
        /// </summary>
        internal override void Op(double[] col1, long[] col2, double[] res, int count)
		{
			if (CheckNulls)
			{
			    bool flag  = Operands[0].AllowNull;
			    bool flag2 = Operands[1].AllowNull;
			    double x_missingVal  = flag ? Operands[0].NullValue.doubleValue : (double)0d;
			    long  y_missingVal  = flag2 ? Operands[1].NullValue.longValue : (long)0L;
			    double _null = Result.NullValue.doubleValue;
				for (int i = 0; i < count; i++)
				{
					if (CancellationPending) break;
					if (flag && x_missingVal == col1[i]  || flag2 && y_missingVal == col2[i] )
						res[i] = _null;
                    else
                        res[i] = (double)(col1[i] * col2[i] );
				}
			}
			else
			{
				// The plain loop multiplies every row, including rows whose values equal a marker,
				// until count is reached or cancellation is seen.
				for (int i = 0; i < count && !CancellationPending; i++)
					res[i] = (double)(col1[i] * col2[i] );
			}
		}

    }
}
