/*
 * Fills a result column, element by element, with the sum of two input columns. There is one
 * overload for each pairing of input types (double with decimal, and float with long, int or
 * short) and each result type. Every overload picks one of two loops from the shared
 * _anyOperandAllowNull flag. The plain loop adds every row. The null-aware loop first reads each
 * operand's null marker and writes the result's marker wherever an input equals its operand's
 * marker. Both loops re-check _canceled before each element, and C# promotion decides whether the
 * sum is taken in double or in float before the cast to the result type.
 */
namespace C1.DataEngine
{
    internal partial class AdditionBinary : BinaryOperation
    {
	    /// <summary>
	    /// Adds a double column and a decimal column into int. The decimal is converted to double,
	    /// the sum is taken in double, and the cast truncates toward zero: 2.7 + 0.5m gives 3.2 and
	    /// stores 3, and -1.5 stores -1. In an unchecked context a double outside the int range
	    /// converts to an unspecified value instead of throwing.
	    /// </summary>
	    internal override void Compute(double[] col1, decimal[] col2, int[] res, int count)
	    {
		    // The flag is tested once per call rather than per row. When it is false, no null
		    // marker is read and every row is summed.
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    // For an operand that does not allow nulls the marker is set to zero only so the
			    // variable has a value. The allow1 and allow2 tests short-circuit before any
			    // comparison, so a real zero in the data is never taken for null.
			    double acc = allow1 ? Operands[0].NullValue.DoubleValue : 0;
			    decimal add = allow2 ? Operands[1].NullValue.DecimalValue : 0;
			    // The result's null marker is read in the result's own type, so a null row gets a
			    // value that fits res directly.
			    int res_null = this.Result.NullValue.Int32Value;

				// The loop condition re-reads _canceled on every pass. A cancel between elements
				// stops the fill, and entries from i onward keep whatever res held before the
				// call.
				for (int i = 0; i < count && !_canceled; i++)
				{
					// Nulls are tested before adding, so a marker never enters the sum. If the
					// first operand's marker were -1 and a row held (-1, 5m), the row would get
					// the int null marker, not 4.
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (int)(col1[i] + (double)col2[i]);
					}
				}
			}
		    else
		    {
				// Without nullable operands every row is summed, including rows whose values
				// happen to equal some marker.
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (int)(col1[i] + (double)col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Works like the int overload but narrows to short. For example, 100.9 + 0.2m = 101.1
	    /// stores 101. Sums outside -32768..32767 have no defined result in an unchecked context.
	    /// </summary>
	    internal override void Compute(double[] col1, decimal[] col2, short[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    double acc = allow1 ? Operands[0].NullValue.DoubleValue : 0;
			    decimal add = allow2 ? Operands[1].NullValue.DecimalValue : 0;
			    short res_null = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					// Equality on the decimal side is numeric, so a marker of 1.0m also matches a
					// stored 1.00m.
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (short)(col1[i] + (double)col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (short)(col1[i] + (double)col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The target range is -128..127. A sum such as 120.5 + 7.9m = 128.4 falls outside it, and
	    /// the value stored for it is unspecified in an unchecked context.
	    /// </summary>
	    internal override void Compute(double[] col1, decimal[] col2, sbyte[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    double acc = allow1 ? Operands[0].NullValue.DoubleValue : 0;
			    decimal add = allow2 ? Operands[1].NullValue.DecimalValue : 0;
			    sbyte res_null = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + (double)col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (sbyte)(col1[i] + (double)col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The conversion truncates before the range applies. A sum of -0.4 truncates to 0 and
	    /// stays in range, while -1.2 truncates to -1, which is outside byte.
	    /// </summary>
	    internal override void Compute(double[] col1, decimal[] col2, byte[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    double acc = allow1 ? Operands[0].NullValue.DoubleValue : 0;
			    decimal add = allow2 ? Operands[1].NullValue.DecimalValue : 0;
			    byte res_null = this.Result.NullValue.ByteValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (byte)(col1[i] + (double)col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (byte)(col1[i] + (double)col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The sum is truncated to a ushort and then reinterpreted as a UTF-16 code unit. For
	    /// example, 65.9 + 0m stores code 65, which is 'A'.
	    /// </summary>
	    internal override void Compute(double[] col1, decimal[] col2, char[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    double acc = allow1 ? Operands[0].NullValue.DoubleValue : 0;
			    decimal add = allow2 ? Operands[1].NullValue.DecimalValue : 0;
			    char res_null = this.Result.NullValue.CharValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						// Passing through ushort gives the char the numeric range 0..65535. The
						// null test above is the only place a row can get a value other than a
						// converted sum.
						res[i] = (char)(ushort)(col1[i] + (double)col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (char)(ushort)(col1[i] + (double)col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// No narrowing happens in this overload. The stored value is the double sum, though the
	    /// decimal operand has already lost any digits beyond double precision when it was
	    /// converted.
	    /// </summary>
	    internal override void Compute(double[] col1, decimal[] col2, double[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    double acc = allow1 ? Operands[0].NullValue.DoubleValue : 0;
			    decimal add = allow2 ? Operands[1].NullValue.DecimalValue : 0;
			    double res_null = this.Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (double)(col1[i] + (double)col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (double)(col1[i] + (double)col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The sum is formed in double and rounded to float only once, at the cast. Sums above
	    /// float's range become infinity.
	    /// </summary>
	    internal override void Compute(double[] col1, decimal[] col2, float[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    double acc = allow1 ? Operands[0].NullValue.DoubleValue : 0;
			    decimal add = allow2 ? Operands[1].NullValue.DecimalValue : 0;
			    float res_null = this.Result.NullValue.SingleValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (float)(col1[i] + (double)col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (float)(col1[i] + (double)col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The addition still runs in double, not decimal, so the result carries double rounding.
	    /// The double-to-decimal cast throws OverflowException when the sum is NaN, infinite or
	    /// beyond decimal's range.
	    /// </summary>
	    internal override void Compute(double[] col1, decimal[] col2, decimal[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    double acc = allow1 ? Operands[0].NullValue.DoubleValue : 0;
			    decimal add = allow2 ? Operands[1].NullValue.DecimalValue : 0;
			    decimal res_null = this.Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						// If the cast throws partway through, entries before i have already been
						// written and later entries are untouched.
						res[i] = (decimal)(col1[i] + (double)col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (decimal)(col1[i] + (double)col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// C# converts the long operand to float, so this addition runs in float precision. For
	    /// example, 16777217L + 0f becomes 16777216f and stores 16777216, one less than the input.
	    /// </summary>
	    internal override void Compute(float[] col1, long[] col2, long[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    // The markers are held as float and long to match the two input columns, so the
			    // long comparison is exact.
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    long add = allow2 ? Operands[1].NullValue.Int64Value : 0L;
			    long res_null = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					// If the first operand's marker is NaN, this float comparison is never true,
					// because NaN is unequal to every value including itself.
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (long)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The float sum is truncated toward zero: 3.75f + 2L = 5.75f stores 5, and -3.75f + -2L
	    /// stores -5.
	    /// </summary>
	    internal override void Compute(float[] col1, long[] col2, int[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    long add = allow2 ? Operands[1].NullValue.Int64Value : 0L;
			    int res_null = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					// A row counts as null when either side matches its marker, even if the other
					// side is an ordinary value.
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (int)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Narrows the float sum to short. Since the long operand is converted first, a long far
	    /// outside short's range yields an out-of-range float and an unspecified short.
	    /// </summary>
	    internal override void Compute(float[] col1, long[] col2, short[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    long add = allow2 ? Operands[1].NullValue.Int64Value : 0L;
			    short res_null = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (short)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Narrows the float sum to sbyte, with the same truncation toward zero, for example 126.9f
	    /// + 1L = 127.9f stores 127.
	    /// </summary>
	    internal override void Compute(float[] col1, long[] col2, sbyte[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    long add = allow2 ? Operands[1].NullValue.Int64Value : 0L;
			    sbyte res_null = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Narrows to byte. Both operands can be negative here, and a sum below -0.999 has no
	    /// defined byte value.
	    /// </summary>
	    internal override void Compute(float[] col1, long[] col2, byte[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    long add = allow2 ? Operands[1].NullValue.Int64Value : 0L;
			    byte res_null = this.Result.NullValue.ByteValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (byte)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The float sum is truncated to ushort before becoming a char, so 98.5f + 0L stores code
	    /// 98.
	    /// </summary>
	    internal override void Compute(float[] col1, long[] col2, char[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    long add = allow2 ? Operands[1].NullValue.Int64Value : 0L;
			    char res_null = this.Result.NullValue.CharValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (char)(ushort)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The sum is rounded to float and only then widened to double. The stored double therefore
	    /// holds float precision: 0.1f + 0L stores about 0.100000001490116 rather than 0.1.
	    /// </summary>
	    internal override void Compute(float[] col1, long[] col2, double[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    long add = allow2 ? Operands[1].NullValue.Int64Value : 0L;
			    double res_null = this.Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (float)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The cast keeps the float sum as it is. A long near its limits converts to a float that
	    /// is exact only to about seven significant digits.
	    /// </summary>
	    internal override void Compute(float[] col1, long[] col2, float[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    long add = allow2 ? Operands[1].NullValue.Int64Value : 0L;
			    float res_null = this.Result.NullValue.SingleValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (float)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Widens the float sum to decimal. A NaN or infinite sum makes this cast throw
	    /// OverflowException, stopping the fill at row i.
	    /// </summary>
	    internal override void Compute(float[] col1, long[] col2, decimal[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    long add = allow2 ? Operands[1].NullValue.Int64Value : 0L;
			    decimal res_null = this.Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The int operand is converted to float, which is exact only up to 16777216 in magnitude.
	    /// For example, 16777217 + 0f stores 16777216 into the long result.
	    /// </summary>
	    internal override void Compute(float[] col1, int[] col2, long[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    int add = allow2 ? Operands[1].NullValue.Int32Value : 0;
			    long res_null = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (long)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Even a plain int can change on its way through float. With col2 = 2147483647 and col1 =
	    /// 0 the sum is 2147483648f, just outside the int range.
	    /// </summary>
	    internal override void Compute(float[] col1, int[] col2, int[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    int add = allow2 ? Operands[1].NullValue.Int32Value : 0;
			    int res_null = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						// Truncation follows the float addition, so fractional parts of col1 are
						// dropped only after they have been added.
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (int)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Narrows the float sum to short. An int operand beyond -32768..32767 gives an
	    /// out-of-range sum unless col1 offsets it.
	    /// </summary>
	    internal override void Compute(float[] col1, int[] col2, short[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    int add = allow2 ? Operands[1].NullValue.Int32Value : 0;
			    short res_null = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (short)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Narrows to sbyte, so for example -128.5f + 0 truncates to -128, still in range.
	    /// </summary>
	    internal override void Compute(float[] col1, int[] col2, sbyte[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    int add = allow2 ? Operands[1].NullValue.Int32Value : 0;
			    sbyte res_null = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Narrows to byte. For example, 255.9f + 0 truncates to 255, the largest value that fits.
	    /// </summary>
	    internal override void Compute(float[] col1, int[] col2, byte[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    int add = allow2 ? Operands[1].NullValue.Int32Value : 0;
			    byte res_null = this.Result.NullValue.ByteValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (byte)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Truncates to ushort and reinterprets the result as a char code. The int marker
	    /// comparison above is exact, since no conversion happens on that side.
	    /// </summary>
	    internal override void Compute(float[] col1, int[] col2, char[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    int add = allow2 ? Operands[1].NullValue.Int32Value : 0;
			    char res_null = this.Result.NullValue.CharValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (char)(ushort)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The float sum is widened to double after the addition, so precision already lost in
	    /// float is not recovered.
	    /// </summary>
	    internal override void Compute(float[] col1, int[] col2, double[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    int add = allow2 ? Operands[1].NullValue.Int32Value : 0;
			    double res_null = this.Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (double)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The result keeps float precision. The cast changes nothing because int plus float is
	    /// already float.
	    /// </summary>
	    internal override void Compute(float[] col1, int[] col2, float[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    int add = allow2 ? Operands[1].NullValue.Int32Value : 0;
			    float res_null = this.Result.NullValue.SingleValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (float)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Widens the float sum to decimal. NaN or infinity in col1 reaches this cast and throws
	    /// OverflowException.
	    /// </summary>
	    internal override void Compute(float[] col1, int[] col2, decimal[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    int add = allow2 ? Operands[1].NullValue.Int32Value : 0;
			    decimal res_null = this.Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Every short converts exactly to float, so only the addition itself can round. The sum is
	    /// then truncated into long.
	    /// </summary>
	    internal override void Compute(float[] col1, short[] col2, long[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    // The zero must be cast to short here because the conditional's branches have to
			    // share the short type of the marker.
			    short add = allow2 ? Operands[1].NullValue.Int16Value : (short)0;
			    long res_null = this.Result.NullValue.Int64Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (long)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// The short and the float are added in float and then truncated toward zero into int.
	    /// </summary>
	    internal override void Compute(float[] col1, short[] col2, int[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    short add = allow2 ? Operands[1].NullValue.Int16Value : (short)0;
			    int res_null = this.Result.NullValue.Int32Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (int)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// A float operand can push the sum past short's range even though col2 is a short. For
	    /// example, 40000f + 1 has no defined short value.
	    /// </summary>
	    internal override void Compute(float[] col1, short[] col2, short[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    short add = allow2 ? Operands[1].NullValue.Int16Value : (short)0;
			    short res_null = this.Result.NullValue.Int16Value;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (short)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// A short operand alone can exceed sbyte. For example, 0f + 300 truncates to 300, which is
	    /// outside -128..127.
	    /// </summary>
	    internal override void Compute(float[] col1, short[] col2, sbyte[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    short add = allow2 ? Operands[1].NullValue.Int16Value : (short)0;
			    sbyte res_null = this.Result.NullValue.SByteValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Narrows to byte after truncation. For example, 254.5f + 1 = 255.5f stores 255.
	    /// </summary>
	    internal override void Compute(float[] col1, short[] col2, byte[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    short add = allow2 ? Operands[1].NullValue.Int16Value : (short)0;
			    byte res_null = this.Result.NullValue.ByteValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (byte)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Truncates the float sum to ushort and reinterprets it as a char. A negative short such
	    /// as -1 with col1 = 0 gives -1, which is outside ushort.
	    /// </summary>
	    internal override void Compute(float[] col1, short[] col2, char[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    short add = allow2 ? Operands[1].NullValue.Int16Value : (short)0;
			    char res_null = this.Result.NullValue.CharValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (char)(ushort)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (char)(ushort)(col1[i] + col2[i]);
				}
			}
	    }
	    /// <summary>
	    /// Widens the float sum to double. Because the short is exact in float, the only rounding
	    /// comes from the float addition before widening.
	    /// </summary>
	    internal override void Compute(float[] col1, short[] col2, double[] res, int count)
	    {
		    if (_anyOperandAllowNull)
		    {
			    bool allow1 = this.Operands[0].AllowNull;
			    bool allow2 = this.Operands[1].AllowNull;
			    float acc = allow1 ? Operands[0].NullValue.SingleValue : 0f;
			    short add = allow2 ? Operands[1].NullValue.Int16Value : (short)0;
			    double res_null = this.Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !_canceled; i++)
				{
					// The comparison works on the unconverted inputs, so markers are matched in
					// their own types, float and short.
					if ((allow1 && acc == col1[i]) || (allow2 && add == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
		    else
		    {
				for (int i = 0; i < count && !_canceled; i++)
				{
							res[i] = (double)(col1[i] + col2[i]);
				}
			}
	    }
	}
}
