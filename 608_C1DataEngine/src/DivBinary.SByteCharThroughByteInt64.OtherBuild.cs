/*
 * Divides one typed column by another, element by element, into a third typed column, with one
 * method for each combination of left, right and result element types. Each method walks the first
 * count positions, stops early once cancel reads true, and writes col1[i] divided by col2[i] into
 * res[i]. When analyticMode is set, the null markers come from _attr[0] and _attr[1] for the
 * operands and from _attr_Res for the result. A nullable operand that holds its marker makes the
 * row take the result's marker instead of being divided. The operand types decide the arithmetic:
 * sbyte with char, sbyte with decimal (cut to sbyte) and byte with long use integer division,
 * while sbyte with double or float use floating division before the cast to the result type.
 */
using System.Diagnostics;

namespace C1.DataEngine
{
	/// <summary>
	/// Holds only the per-type division loops; _attr, _attr_Res, analyticMode and cancel are not
	/// declared here and come from BinaryArrayOperation.
	/// </summary>
	internal class DivBinary : BinaryArrayOperation
	{
		/// <summary>
		/// Both operands promote to int, so the quotient is truncated integer division before it
		/// widens to float: -7 divided by a char of value 2 gives -3, stored as -3.0f rather than
		/// -3.5f. A zero char in col2 throws DivideByZeroException unless the null test sends that
		/// row to the result marker first.
		/// </summary>
		internal override void Apply(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (analyticMode)
			{
				// A column's marker is compared only when its attribute allows nulls; the zero
				// placeholders chosen below are never tested, because the && in the loop
				// short-circuits on a false flag.
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				char right = checkRight ? _attr[1].NullValue.CharValue : (char)0;
				// Read once before the loop, so each null row costs a single store.
				float res_nullValue = _attr_Res.NullValue.SingleValue;
				// Stops as soon as cancel reads true; entries of res from that index up to count
				// keep their earlier contents, and a count of zero or less writes nothing.
				for (int i = 0; i < count && !cancel; i++)
				{
					// A match on either side is enough: the row becomes null even when the other
					// operand is an ordinary number, and the division is skipped, so that row
					// cannot throw.
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				// Without analyticMode every row is divided, including rows that hold a marker
				// value, which then takes part in the arithmetic as an ordinary number.
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// Uses the same integer division as the float variant and converts to decimal afterwards,
		/// so 7 divided by a char of value 2 stores 3m; the fraction is gone before the conversion.
		/// </summary>
		internal override void Apply(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				char right = checkRight ? _attr[1].NullValue.CharValue : (char)0;
				decimal res_nullValue = _attr_Res.NullValue.DecimalValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// col1[i] widens to double and is divided in floating point, then the cast truncates
		/// toward zero: -7 / 2.0 = -3.5 stores -3.
		/// </summary>
		internal override void Combine(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				double right = checkRight ? _attr[1].NullValue.DoubleValue : (double)0;
				long res_nullValue = _attr_Res.NullValue.Int64Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					// Each marker is compared in its own column's type, the sbyte marker with
					// col1[i] and the double marker with col2[i], using exact == equality.
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Takes the same floating quotient as the long variant and narrows it to int by
		/// truncation, so 7 / 2.0 = 3.5 stores 3.
		/// </summary>
		internal override void Combine(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				double right = checkRight ? _attr[1].NullValue.DoubleValue : (double)0;
				int res_nullValue = _attr_Res.NullValue.Int32Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// A divisor with magnitude below one enlarges the value: 100 / 0.25 = 400 stores 400 as a
		/// short.
		/// </summary>
		internal override void Combine(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				double right = checkRight ? _attr[1].NullValue.DoubleValue : (double)0;
				short res_nullValue = _attr_Res.NullValue.Int16Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates toward zero into the sbyte result, so -100 / 4.0 = -25.0 stores -25 and -7 /
		/// 2.0 stores -3.
		/// </summary>
		internal override void Combine(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				double right = checkRight ? _attr[1].NullValue.DoubleValue : (double)0;
				sbyte res_nullValue = _attr_Res.NullValue.SByteValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncation keeps only the whole part, so 7 / 2.0 = 3.5 stores 3; the quotient has to lie
		/// in 0..255 to be represented as a byte.
		/// </summary>
		internal override void Combine(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				double right = checkRight ? _attr[1].NullValue.DoubleValue : (double)0;
				byte res_nullValue = _attr_Res.NullValue.ByteValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The truncated quotient becomes a UTF-16 code unit: 100 / 0.5 = 200.0 stores code unit
		/// 200.
		/// </summary>
		internal override void Combine(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				double right = checkRight ? _attr[1].NullValue.DoubleValue : (double)0;
				char res_nullValue = _attr_Res.NullValue.CharValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// No narrowing happens here: the double quotient is stored as it is, and a zero divisor
		/// produces an infinity or NaN instead of an exception.
		/// </summary>
		internal override void Combine(sbyte[] col1, double[] col2, double[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				double right = checkRight ? _attr[1].NullValue.DoubleValue : (double)0;
				double res_nullValue = _attr_Res.NullValue.DoubleValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is computed in double and rounded to float, so 1 / 3.0 stores 0.33333334f.
		/// </summary>
		internal override void Combine(sbyte[] col1, double[] col2, float[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				double right = checkRight ? _attr[1].NullValue.DoubleValue : (double)0;
				float res_nullValue = _attr_Res.NullValue.SingleValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException when the quotient is
		/// infinite, NaN or beyond decimal range, and an infinite or NaN quotient is what a zero
		/// divisor produces.
		/// </summary>
		internal override void Combine(sbyte[] col1, double[] col2, decimal[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				double right = checkRight ? _attr[1].NullValue.DoubleValue : (double)0;
				decimal res_nullValue = _attr_Res.NullValue.DecimalValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// col1[i] promotes to float, so the division runs in single precision: 1 / 3f =
		/// 0.33333334f, which truncates to 0 in the long result.
		/// </summary>
		internal override void Combine(sbyte[] col1, float[] col2, long[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				float right = checkRight ? _attr[1].NullValue.SingleValue : (float)0;
				long res_nullValue = _attr_Res.NullValue.Int64Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Truncates the single-precision quotient toward zero, so -7 / 2f = -3.5f stores -3.
		/// </summary>
		internal override void Combine(sbyte[] col1, float[] col2, int[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				float right = checkRight ? _attr[1].NullValue.SingleValue : (float)0;
				int res_nullValue = _attr_Res.NullValue.Int32Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Narrows the same float quotient to short: 100 / 0.25f = 400f stores 400.
		/// </summary>
		internal override void Combine(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				float right = checkRight ? _attr[1].NullValue.SingleValue : (float)0;
				short res_nullValue = _attr_Res.NullValue.Int16Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// -100 / 4f = -25f stores -25, and any fraction is cut toward zero.
		/// </summary>
		internal override void Combine(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				float right = checkRight ? _attr[1].NullValue.SingleValue : (float)0;
				sbyte res_nullValue = _attr_Res.NullValue.SByteValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// 7 / 2f = 3.5f stores 3; only quotients in 0..255 are represented as a byte.
		/// </summary>
		internal override void Combine(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				float right = checkRight ? _attr[1].NullValue.SingleValue : (float)0;
				byte res_nullValue = _attr_Res.NullValue.ByteValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The truncated quotient becomes a code unit: 65 / 1f stores 'A'.
		/// </summary>
		internal override void Combine(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				float right = checkRight ? _attr[1].NullValue.SingleValue : (float)0;
				char res_nullValue = _attr_Res.NullValue.CharValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The quotient is rounded to float before it widens, so 1 / 3f stores 0.3333333432674408
		/// rather than the double value 0.3333333333333333.
		/// </summary>
		internal override void Combine(sbyte[] col1, float[] col2, double[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				float right = checkRight ? _attr[1].NullValue.SingleValue : (float)0;
				double res_nullValue = _attr_Res.NullValue.DoubleValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Here the (float) cast changes nothing; a zero divisor yields an infinity or NaN rather
		/// than an exception.
		/// </summary>
		internal override void Combine(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				float right = checkRight ? _attr[1].NullValue.SingleValue : (float)0;
				float res_nullValue = _attr_Res.NullValue.SingleValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// The float quotient converts to decimal, and an infinite or NaN quotient makes that
		/// conversion throw OverflowException.
		/// </summary>
		internal override void Combine(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				float right = checkRight ? _attr[1].NullValue.SingleValue : (float)0;
				decimal res_nullValue = _attr_Res.NullValue.DecimalValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// col2[i] is cut to sbyte before dividing. The decimal conversion truncates toward zero
		/// and throws OverflowException outside -128..127, so 2.9m becomes 2 and 7 / 2.9m stores 3.
		/// Any divisor with magnitude below 1, such as 0.5m, becomes 0, and the integer division
		/// then throws DivideByZeroException.
		/// </summary>
		internal override void Combine(sbyte[] col1, decimal[] col2, long[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				// The null test compares the full decimal value of col2[i] with the marker before
				// the sbyte conversion, so 2.5m does not match a marker of 2m even though both
				// convert to 2.
				decimal right = checkRight ? _attr[1].NullValue.DecimalValue : (decimal)0;
				long res_nullValue = _attr_Res.NullValue.Int64Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (long)(col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (long)(col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Two sbytes divide in int arithmetic, so the quotient lies in -128..128 and the int cast
		/// never changes it.
		/// </summary>
		internal override void Combine(sbyte[] col1, decimal[] col2, int[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				decimal right = checkRight ? _attr[1].NullValue.DecimalValue : (decimal)0;
				int res_nullValue = _attr_Res.NullValue.Int32Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (int)(col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (int)(col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// The -128..128 quotient also fits short, so 7 / 2.9m stores 3 with no loss beyond the
		/// truncations.
		/// </summary>
		internal override void Combine(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				decimal right = checkRight ? _attr[1].NullValue.DecimalValue : (decimal)0;
				short res_nullValue = _attr_Res.NullValue.Int16Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (short)(col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (short)(col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// 128, from -128 / -1, is the only quotient outside sbyte range, and in an unchecked
		/// context the cast wraps it to -128.
		/// </summary>
		internal override void Combine(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				decimal right = checkRight ? _attr[1].NullValue.DecimalValue : (decimal)0;
				sbyte res_nullValue = _attr_Res.NullValue.SByteValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (sbyte)(col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (sbyte)(col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// In an unchecked context negative quotients wrap: -7 / 2m = -3 stores 253.
		/// </summary>
		internal override void Combine(sbyte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				decimal right = checkRight ? _attr[1].NullValue.DecimalValue : (decimal)0;
				byte res_nullValue = _attr_Res.NullValue.ByteValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (byte)(col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (byte)(col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Non-negative quotients map to code units 0..128, and in an unchecked context -3 stores
		/// code unit 65533.
		/// </summary>
		internal override void Combine(sbyte[] col1, decimal[] col2, char[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				decimal right = checkRight ? _attr[1].NullValue.DecimalValue : (decimal)0;
				char res_nullValue = _attr_Res.NullValue.CharValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (char)(col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (char)(col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// The division is still integer even though the result is double: 7 / 2.0m cuts the
		/// divisor to 2 and stores 3.0, not 3.5.
		/// </summary>
		internal override void Combine(sbyte[] col1, decimal[] col2, double[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				decimal right = checkRight ? _attr[1].NullValue.DecimalValue : (decimal)0;
				double res_nullValue = _attr_Res.NullValue.DoubleValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (double)(col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (double)(col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Widens the same integer quotient to float, so no fraction survives: 9 / 4.9m stores 2f.
		/// </summary>
		internal override void Combine(sbyte[] col1, decimal[] col2, float[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				decimal right = checkRight ? _attr[1].NullValue.DecimalValue : (decimal)0;
				float res_nullValue = _attr_Res.NullValue.SingleValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (float)(col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (float)(col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Even with decimal on both sides, the result is the sbyte integer quotient: 7 / 2.5m
		/// stores 3m, because 2.5m is cut to 2 first.
		/// </summary>
		internal override void Combine(sbyte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				sbyte left = checkLeft ? _attr[0].NullValue.SByteValue : (sbyte)0;
				decimal right = checkRight ? _attr[1].NullValue.DecimalValue : (decimal)0;
				decimal res_nullValue = _attr_Res.NullValue.DecimalValue;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (decimal)(col1[i] / (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (decimal)(col1[i] / (sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// col1[i] widens to long, so the division runs in 64-bit integer arithmetic. 200 / -3
		/// stores -66 by truncation toward zero, and a zero divisor throws DivideByZeroException.
		/// With a dividend in 0..255, the quotient always lies in -255..255.
		/// </summary>
		internal override void Combine(byte[] col1, long[] col2, long[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				byte left = checkLeft ? _attr[0].NullValue.ByteValue : (byte)0;
				long right = checkRight ? _attr[1].NullValue.Int64Value : (long)0;
				long res_nullValue = _attr_Res.NullValue.Int64Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					// The byte marker is compared with col1[i] and the long marker with col2[i],
					// each in its own type.
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (long)col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (long)col1[i] / col2[i];
				}
			}
		}
		/// <summary>
		/// The -255..255 quotient fits int, so the narrowing cast keeps it exactly: 255 / 2 stores
		/// 127.
		/// </summary>
		internal override void Combine(byte[] col1, long[] col2, int[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				byte left = checkLeft ? _attr[0].NullValue.ByteValue : (byte)0;
				long right = checkRight ? _attr[1].NullValue.Int64Value : (long)0;
				int res_nullValue = _attr_Res.NullValue.Int32Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (int)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (int)((long)col1[i] / col2[i]);
				}
			}
		}
		/// <summary>
		/// Computes the same 64-bit quotient as the Combine overloads for byte and long; it fits
		/// short, so 255 / -1 stores -255.
		/// </summary>
		internal override void Process(byte[] col1, long[] col2, short[] res, int count)
		{
			if (analyticMode)
			{
				bool checkLeft = _attr[0].AllowNull;
				bool checkRight = _attr[1].AllowNull;
				byte left = checkLeft ? _attr[0].NullValue.ByteValue : (byte)0;
				long right = checkRight ? _attr[1].NullValue.Int64Value : (long)0;
				short res_nullValue = _attr_Res.NullValue.Int16Value;
				for (int i = 0; i < count && !cancel; i++)
				{
					// A marker match on either operand writes the short result marker and skips
					// the division, so a null divisor row never throws.
					if ((checkLeft && left == col1[i]) || (checkRight && right == col2[i]))
					{
						res[i] = res_nullValue;
					}
					else res[i] = (short)((long)col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !cancel; i++)
				{
					res[i] = (short)((long)col1[i] / col2[i]);
				}
			}
		}
	}
}
