/*
 * Performs element-wise addition of two input columns into a result column, for a Single column
 * paired with a Double, Single or Decimal column and for a Decimal column paired with an Int64
 * column, with result arrays of integer, Char, floating or Decimal element type. Each Op overload
 * walks rows 0 to count-1, adds the pair, converts the sum to the result element type and stores
 * it at the same index. When IgnoreDBNull is set, a row whose left or right value equals that
 * argument's null sentinel gets the result's null sentinel instead of a sum. Every loop rechecks
 * Breaked before each row, so a break stops the pass and leaves later result slots as they were.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Holds Op overrides of BinaryOperation. The overload is chosen by the element types of the
	/// two input arrays and the result array, and that choice fixes the precision the sum is
	/// computed in, so the same pair of inputs can store different values in different overloads.
	/// </summary>
	internal class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// The Single operand is promoted to Double, so the sum is computed in double precision and
		/// then truncated toward zero into a byte, for example 1.5f + 2.25 = 3.75 giving 3; no
		/// range check is made here before the cast.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Byte[] res, int count)
		{
			// With IgnoreDBNull set, rows are compared against null sentinels first; otherwise
			// every row is simply added.
			if (IgnoreDBNull)
			{
				// Each flag says whether that argument can hold nulls at all. When a flag is
				// false, its sentinel stays at a zero placeholder that is never compared, because
				// && short-circuits, so a genuine zero is never mistaken for a null.
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Double val1 = (check1 ? Arg1.NullValue.DoubleValue : 0.0);
				// The sentinels are read once before the loop rather than per row, so the loop
				// only does array reads and comparisons.
				Byte nullValue = this.Result.NullValue.ByteValue;
				// Breaked is tested before every row, so a break leaves res[i] and later slots
				// unwritten; count of zero or less writes nothing.
				for (int i = 0; i < count && !Breaked; i++)
				{
					// A null on either side is enough to null the result row; the sentinels are
					// matched by plain == against the raw column values.
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				// No sentinel handling here: values that would count as null in the other branch
				// are added like ordinary numbers.
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Byte)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The double sum is first converted to UInt16 and then reinterpreted as a Char code unit,
		/// for example 65.0f + 1.9 = 66.9, truncated to 66, which is 'B'.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Char[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Double val1 = (check1 ? Arg1.NullValue.DoubleValue : 0.0);
				Char nullValue = this.Result.NullValue.CharValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Char)(UInt16)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Char)(UInt16)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The Single value widens exactly to double, so the stored value is the double-precision
		/// sum with no further rounding.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Double[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Double val1 = (check1 ? Arg1.NullValue.DoubleValue : 0.0);
				Double nullValue = this.Result.NullValue.DoubleValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Double)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The sum is computed in double and only then rounded to float, so the result can differ
		/// slightly from adding two floats.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Single[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Double val1 = (check1 ? Arg1.NullValue.DoubleValue : 0.0);
				Single nullValue = this.Result.NullValue.SingleValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Single)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Single)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Converting the double sum to Decimal throws OverflowException when the sum is NaN,
		/// infinite or outside Decimal's range, which stops the whole pass at that row.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Decimal[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Double val1 = (check1 ? Arg1.NullValue.DoubleValue : 0.0);
				Decimal nullValue = this.Result.NullValue.DecimalValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Decimal)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Both operands are Single, so the sum itself is a float and carries float rounding before
		/// it is truncated toward zero, for example -1.5f + 0.25f = -1.25f giving -1.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Int64[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				// Both sentinels are floats here, matching the element types of the two columns
				// they are compared with.
				Single val1 = (check1 ? Arg1.NullValue.SingleValue : 0.0f);
				Int64 nullValue = this.Result.NullValue.Int64Value;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Int64)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Int64)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The same float sum is truncated toward zero into Int32, for example 2.5f + 2.5f = 5.0f
		/// giving 5; no range check is made here before the cast.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Int32[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Single val1 = (check1 ? Arg1.NullValue.SingleValue : 0.0f);
				Int32 nullValue = this.Result.NullValue.Int32Value;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Int32)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Int32)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Same pattern as the Int32 overload, narrowing the float sum to Int16.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Int16[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Single val1 = (check1 ? Arg1.NullValue.SingleValue : 0.0f);
				Int16 nullValue = this.Result.NullValue.Int16Value;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Int16)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Int16)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// SByte holds only -128 to 127; the float sum is cast directly with no range check here.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, SByte[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Single val1 = (check1 ? Arg1.NullValue.SingleValue : 0.0f);
				SByte nullValue = this.Result.NullValue.SByteValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (SByte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (SByte)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Same float sum, truncated toward zero into a byte.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Byte[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Single val1 = (check1 ? Arg1.NullValue.SingleValue : 0.0f);
				Byte nullValue = this.Result.NullValue.ByteValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Byte)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Byte)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// As with the Single plus Double case, the float sum passes through UInt16 before becoming
		/// a Char code unit.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Char[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Single val1 = (check1 ? Arg1.NullValue.SingleValue : 0.0f);
				Char nullValue = this.Result.NullValue.CharValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Char)(UInt16)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Char)(UInt16)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The addition happens in float and is widened afterward, so the Double result holds the
		/// float-rounded sum rather than the exact double sum of the two inputs.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Double[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Single val1 = (check1 ? Arg1.NullValue.SingleValue : 0.0f);
				Double nullValue = this.Result.NullValue.DoubleValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Double)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Double)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Float plus float stored as float; this is the only overload in this group whose result
		/// type matches both inputs.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Single[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Single val1 = (check1 ? Arg1.NullValue.SingleValue : 0.0f);
				Single nullValue = this.Result.NullValue.SingleValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Single)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Single)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The float sum is converted to Decimal; that conversion throws OverflowException for NaN,
		/// infinity or values beyond Decimal's range.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Decimal[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Single val1 = (check1 ? Arg1.NullValue.SingleValue : 0.0f);
				Decimal nullValue = this.Result.NullValue.DecimalValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Decimal)(col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Decimal)(col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The Decimal operand is narrowed to Single before the addition, so the sum is a float,
		/// for example 1.25f + 2.5m becomes 1.25f + 2.5f = 3.75f, truncated to 3.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, Int64[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				// The Decimal sentinel is compared by numeric value, so 2.50m matches a sentinel
				// of 2.5m even though their scales differ.
				Decimal val1 = (check1 ? Arg1.NullValue.DecimalValue : Decimal.Zero);
				Int64 nullValue = this.Result.NullValue.Int64Value;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Int64)(col1[i] + (Single)(Decimal)col2[i]);
				}
			}
			else
			{
				// Without null handling every Decimal is still narrowed to float, so large or
				// finely scaled Decimal values lose digits before the sum.
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Int64)(col1[i] + (Single)(Decimal)col2[i]);
			}
		}
		/// <summary>
		/// Same float-precision sum as the Int64 overload, truncated toward zero into Int32.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, Int32[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Decimal val1 = (check1 ? Arg1.NullValue.DecimalValue : Decimal.Zero);
				Int32 nullValue = this.Result.NullValue.Int32Value;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Int32)(col1[i] + (Single)(Decimal)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Int32)(col1[i] + (Single)(Decimal)col2[i]);
			}
		}
		/// <summary>
		/// Same float-precision sum, narrowed to Int16 with no range check here.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, Int16[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Decimal val1 = (check1 ? Arg1.NullValue.DecimalValue : Decimal.Zero);
				Int16 nullValue = this.Result.NullValue.Int16Value;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Int16)(col1[i] + (Single)(Decimal)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Int16)(col1[i] + (Single)(Decimal)col2[i]);
			}
		}
		/// <summary>
		/// Same float-precision sum, narrowed to SByte with no range check here.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, SByte[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Decimal val1 = (check1 ? Arg1.NullValue.DecimalValue : Decimal.Zero);
				SByte nullValue = this.Result.NullValue.SByteValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (SByte)(col1[i] + (Single)(Decimal)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (SByte)(col1[i] + (Single)(Decimal)col2[i]);
			}
		}
		/// <summary>
		/// Same float-precision sum, truncated into a byte.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, Byte[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Decimal val1 = (check1 ? Arg1.NullValue.DecimalValue : Decimal.Zero);
				Byte nullValue = this.Result.NullValue.ByteValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Byte)(col1[i] + (Single)(Decimal)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Byte)(col1[i] + (Single)(Decimal)col2[i]);
			}
		}
		/// <summary>
		/// The float sum goes through UInt16 to a Char code unit, as in the other floating-point
		/// overloads.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, Char[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Decimal val1 = (check1 ? Arg1.NullValue.DecimalValue : Decimal.Zero);
				Char nullValue = this.Result.NullValue.CharValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Char)(UInt16)(col1[i] + (Single)(Decimal)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Char)(UInt16)(col1[i] + (Single)(Decimal)col2[i]);
			}
		}
		/// <summary>
		/// Even with a Double result, both operands are float at the time of the addition, so the
		/// stored double carries only float precision.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, Double[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Decimal val1 = (check1 ? Arg1.NullValue.DecimalValue : Decimal.Zero);
				Double nullValue = this.Result.NullValue.DoubleValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Double)(col1[i] + (Single)(Decimal)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Double)(col1[i] + (Single)(Decimal)col2[i]);
			}
		}
		/// <summary>
		/// Both operands are float, so the sum is stored as computed, with no extra cast effect.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, Single[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Decimal val1 = (check1 ? Arg1.NullValue.DecimalValue : Decimal.Zero);
				Single nullValue = this.Result.NullValue.SingleValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Single)(col1[i] + (Single)(Decimal)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Single)(col1[i] + (Single)(Decimal)col2[i]);
			}
		}
		/// <summary>
		/// The Decimal input goes through float and the float sum is converted back to Decimal, so
		/// the result keeps only float precision of the original Decimal; the conversion back
		/// throws OverflowException for NaN or infinite sums.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, Decimal[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Single val0 = (check0 ? Arg0.NullValue.SingleValue : 0.0f);
				Decimal val1 = (check1 ? Arg1.NullValue.DecimalValue : Decimal.Zero);
				Decimal nullValue = this.Result.NullValue.DecimalValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Decimal)(col1[i] + (Single)(Decimal)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Decimal)(col1[i] + (Single)(Decimal)col2[i]);
			}
		}
		/// <summary>
		/// The Decimal is truncated toward zero to Int64 before the integer addition, for example
		/// 2.7m + 5 gives 2 + 5 = 7 and -2.7m + 5 gives -2 + 5 = 3; converting a Decimal outside
		/// Int64's range throws OverflowException.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Int64[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				// The left sentinel is a Decimal, compared by value against the Decimal column,
				// before any truncation is applied.
				Decimal val0 = (check0 ? Arg0.NullValue.DecimalValue : Decimal.Zero);
				// The right sentinel is an Int64; when AllowNull is false the 0 placeholder is
				// never compared, so a real zero in col2 is added normally.
				Int64 val1 = (check1 ? Arg1.NullValue.Int64Value : 0);
				Int64 nullValue = this.Result.NullValue.Int64Value;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Int64)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Int64)col1[i] + col2[i];
			}
		}
		/// <summary>
		/// The sum is formed as Int64 first and then narrowed to Int32, so it is the Int64 total
		/// that must fit the result type.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Int32[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Decimal val0 = (check0 ? Arg0.NullValue.DecimalValue : Decimal.Zero);
				Int64 val1 = (check1 ? Arg1.NullValue.Int64Value : 0);
				Int32 nullValue = this.Result.NullValue.Int32Value;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Int32)((Int64)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Int32)((Int64)col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Same Int64 sum narrowed to Int16.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Int16[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Decimal val0 = (check0 ? Arg0.NullValue.DecimalValue : Decimal.Zero);
				Int64 val1 = (check1 ? Arg1.NullValue.Int64Value : 0);
				Int16 nullValue = this.Result.NullValue.Int16Value;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Int16)((Int64)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Int16)((Int64)col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Same Int64 sum narrowed to SByte.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, SByte[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Decimal val0 = (check0 ? Arg0.NullValue.DecimalValue : Decimal.Zero);
				Int64 val1 = (check1 ? Arg1.NullValue.Int64Value : 0);
				SByte nullValue = this.Result.NullValue.SByteValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (SByte)((Int64)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (SByte)((Int64)col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Same Int64 sum narrowed to Byte.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Byte[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Decimal val0 = (check0 ? Arg0.NullValue.DecimalValue : Decimal.Zero);
				Int64 val1 = (check1 ? Arg1.NullValue.Int64Value : 0);
				Byte nullValue = this.Result.NullValue.ByteValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Byte)((Int64)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Byte)((Int64)col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Here the Int64 sum is cast to Char directly, with no intermediate UInt16 step like the
		/// one the floating-point overloads use.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Char[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Decimal val0 = (check0 ? Arg0.NullValue.DecimalValue : Decimal.Zero);
				Int64 val1 = (check1 ? Arg1.NullValue.Int64Value : 0);
				Char nullValue = this.Result.NullValue.CharValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Char)((Int64)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Char)((Int64)col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The fraction of the Decimal operand is already gone before the sum becomes a Double, so
		/// 2.7m + 5 stores 7.0.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Double[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Decimal val0 = (check0 ? Arg0.NullValue.DecimalValue : Decimal.Zero);
				Int64 val1 = (check1 ? Arg1.NullValue.Int64Value : 0);
				Double nullValue = this.Result.NullValue.DoubleValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Double)((Int64)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Double)((Int64)col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// Same truncated Int64 sum, converted to float; Int64 values beyond float's exact integer
		/// range are rounded.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Single[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Decimal val0 = (check0 ? Arg0.NullValue.DecimalValue : Decimal.Zero);
				Int64 val1 = (check1 ? Arg1.NullValue.Int64Value : 0);
				Single nullValue = this.Result.NullValue.SingleValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Single)((Int64)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Single)((Int64)col1[i] + col2[i]);
			}
		}
		/// <summary>
		/// The result is Decimal, but the sum is still formed from the truncated Decimal, so 2.7m +
		/// 5 stores 7m; the conversion from Int64 to Decimal itself is exact.
		/// </summary>
		internal override void Op(Decimal[] col1, Int64[] col2, Decimal[] res, int count)
		{
			if (IgnoreDBNull)
			{
				bool check0 = Arg0.AllowNull;
				bool check1 = Arg1.AllowNull;
				Decimal val0 = (check0 ? Arg0.NullValue.DecimalValue : Decimal.Zero);
				Int64 val1 = (check1 ? Arg1.NullValue.Int64Value : 0);
				Decimal nullValue = this.Result.NullValue.DecimalValue;
				for (int i = 0; i < count && !Breaked; i++)
				{
					if ((check0 && val0 == col1[i]) || (check1 && val1 == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (Decimal)((Int64)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !Breaked; i++)
					res[i] = (Decimal)((Int64)col1[i] + col2[i]);
			}
		}
	}
}
