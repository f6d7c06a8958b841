/*
 * Computes row-by-row products of two typed column arrays into a result array, with one Op
 * overload for each combination of left operand type, right operand type and result type. Each
 * overload first checks _allowNull. When it is set, the overload reads the null values of
 * _columns[0], _columns[1] and _resultColumn once. Then, for each of the first count rows, it
 * writes the result null value if either operand equals its own column's null value, and the
 * product otherwise. When _allowNull is false, every row is multiplied with no null test. C#
 * promotion rules on each operand pair decide the arithmetic type, and the final cast converts the
 * product to the result type.
 */
using System;
using System.Reflection;

using SmartAssembly.Attributes;

#region PRTL Namespace and Imports

namespace C1.DataEngine
{
	#region Multiply Class
	/// <summary>
	/// Multiply Operation.
	/// </summary>
	/// <remarks>Multiply operation is commutative.</remarks>
	
	[DoNotObfuscateType]
	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal class MultiplyBinary: BinaryOperation
	{
		#region Internal Mehods

		#region Sbyte Multiply

		#region SByte * SByte

		/// <summary>
		/// Multiplies sbyte by double and narrows each product to sbyte. The sbyte is promoted to
		/// double, so the product is a double and the cast truncates toward zero: 3 * 2.5 gives
		/// 7.5, stored as 7. Rows 0 through count - 1 are written, so all three arrays need at
		/// least count elements. A count of zero or less leaves res untouched.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			// Only this branch reads column metadata. The else branch touches nothing but the
			// three arrays.
			if(_allowNull)
			{
				// Each operand is tested against its null value only if its own column allows
				// null. _allowNull alone does not force a test on both sides.
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				// The 0 used when the column rejects null is never compared, because a false
				// col1CheckNull short-circuits the test for that side.
				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double col2NullValue = (col2CheckNull) ? _columns[1].NullValue.doubleValue : 0;
				// The result null value is read once before the loop rather than once per row.
				sbyte nullResultValue = _resultColumn.NullValue.sbyteValue;

				for(int i=0; i<count; i++)
				{
					// A row is null when either side matches its column's null value. For example,
					// with a left null value of -128, the row (-128, 4.0) gets nullResultValue and
					// no product is computed.
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						// The value written here belongs to the result column and can differ from
						// both operand null values.
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				// Without null support every row is multiplied, including rows whose values would
				// match a null value.
				for(int i=0; i<count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Byte

		/// <summary>
		/// Same sbyte-by-double scheme with a byte result. The double product is truncated toward
		/// zero before the byte cast, so 5 * 10.9, about 54.5, stores 54.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double col2NullValue = (col2CheckNull) ? _columns[1].NullValue.doubleValue : 0;
				// The result column's byteValue is used here rather than its sbyteValue, so the
				// value written has the result's element type.
				byte nullResultValue = _resultColumn.NullValue.byteValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Char

		/// <summary>
		/// Multiplies sbyte by double with a char result. The truncated product becomes a UTF-16
		/// code unit, so 13 * 5.0 = 65.0 stores the char with code 65.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double col2NullValue = (col2CheckNull) ? _columns[1].NullValue.doubleValue : 0;
				char nullResultValue = _resultColumn.NullValue.charValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Double

		/// <summary>
		/// Multiplies sbyte by double with a double result. The product is already a double, so the
		/// outer cast changes nothing and fractions are kept: -2 * 0.75 stores -1.5.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double col2NullValue = (col2CheckNull) ? _columns[1].NullValue.doubleValue : 0;
				double nullResultValue = _resultColumn.NullValue.doubleValue;

				for(int i=0; i<count; i++)
				{
					// The right operand is matched against its double null value by exact
					// equality, so a value that differs from it only by rounding counts as a real
					// operand.
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (double)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Float

		/// <summary>
		/// Multiplies sbyte by double and stores the result as float. The cast rounds the double
		/// product to the nearest float, so 1 * 0.1 stores the float nearest 0.1 rather than the
		/// double.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double col2NullValue = (col2CheckNull) ? _columns[1].NullValue.doubleValue : 0;
				float nullResultValue = _resultColumn.NullValue.floatValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (float)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Decimal

		/// <summary>
		/// Multiplies sbyte by double and stores the result as decimal. The product stays a double
		/// and the inner (double) cast changes nothing. The conversion to decimal throws
		/// OverflowException when the double is NaN, infinite or beyond the decimal range;
		/// otherwise 4 * 1.25 stores 5.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double col2NullValue = (col2CheckNull) ? _columns[1].NullValue.doubleValue : 0;
				// The result column's decimal null value is written as is, without the double
				// conversion below, so writing a null row cannot throw.
				decimal nullResultValue = _resultColumn.NullValue.decimalValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (decimal)((double)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (decimal)((double)(col1[i] * col2[i]));
				}
			}
		}
		#endregion

		#region SByte * Long

		/// <summary>
		/// Multiplies sbyte by float and stores the result as long. The sbyte is promoted to float,
		/// so the product is a float, which is then truncated toward zero: -3 * 1.5 gives -4.5,
		/// stored as -4.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The right null value is read as floatValue here, matching col2's float elements,
				// while the double overloads above read doubleValue.
				float col2NullValue = (col2CheckNull) ? _columns[1].NullValue.floatValue : 0;
				long nullResultValue = _resultColumn.NullValue.longValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (long)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Int

		/// <summary>
		/// Multiplies sbyte by float and stores the result as int, truncating toward zero after the
		/// float multiplication: 7 * 0.5 gives 3.5, stored as 3.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float col2NullValue = (col2CheckNull) ? _columns[1].NullValue.floatValue : 0;
				int nullResultValue = _resultColumn.NullValue.intValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Short

		/// <summary>
		/// Multiplies sbyte by float and stores the result as short: 100 * 2.5 gives 250.0, stored
		/// as 250.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float col2NullValue = (col2CheckNull) ? _columns[1].NullValue.floatValue : 0;
				short nullResultValue = _resultColumn.NullValue.shortValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * SByte

		/// <summary>
		/// Multiplies sbyte by float and narrows the result to sbyte by float multiplication, then
		/// truncation toward zero: -10 * 1.25 gives -12.5, stored as -12.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float col2NullValue = (col2CheckNull) ? _columns[1].NullValue.floatValue : 0;
				sbyte nullResultValue = _resultColumn.NullValue.sbyteValue;

				for(int i=0; i<count; i++)
				{
					// Equality against the float null value is exact, and -0.0 equals 0.0, so both
					// match a null value of 0.
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Byte

		/// <summary>
		/// Multiplies sbyte by float and narrows the result to byte after truncation toward zero:
		/// 12 * 2.5 gives 30.0, stored as 30.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float col2NullValue = (col2CheckNull) ? _columns[1].NullValue.floatValue : 0;
				byte nullResultValue = _resultColumn.NullValue.byteValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Char

		/// <summary>
		/// Multiplies sbyte by float and casts the result to char, giving the UTF-16 code unit of
		/// the truncated product: 33 * 2.0 stores code 66.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float col2NullValue = (col2CheckNull) ? _columns[1].NullValue.floatValue : 0;
				char nullResultValue = _resultColumn.NullValue.charValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Double

		/// <summary>
		/// Multiplies sbyte by float and stores the result as double. The product is computed in
		/// float and only then widened, so the double holds the float result: 1 * 0.1f stores about
		/// 0.100000001490116, not 0.1.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float col2NullValue = (col2CheckNull) ? _columns[1].NullValue.floatValue : 0;
				double nullResultValue = _resultColumn.NullValue.doubleValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (double)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Float

		/// <summary>
		/// Multiplies sbyte by float and stores the result as float. The cast changes nothing, so
		/// fractions are kept: 3 * 0.5 stores 1.5.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float col2NullValue = (col2CheckNull) ? _columns[1].NullValue.floatValue : 0;
				float nullResultValue = _resultColumn.NullValue.floatValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (float)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
		
		#endregion

		#region SByte * Decimal

		/// <summary>
		/// Multiplies sbyte by float and stores the result as decimal. The inner (float) cast
		/// changes nothing. The float-to-decimal conversion throws OverflowException for NaN,
		/// infinity or values beyond the decimal range; otherwise 6 * 0.25 stores 1.5.
		/// </summary>
		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				float col2NullValue = (col2CheckNull) ? _columns[1].NullValue.floatValue : 0;
				decimal nullResultValue = _resultColumn.NullValue.decimalValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (decimal)((float)(col1[i] * col2[i]));
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (decimal)((float)(col1[i] * col2[i]));
				}
			}
		}
		#endregion

		#region SByte * Long

		/// <summary>
		/// Multiplies sbyte by decimal and stores the result as long. The decimal operand is first
		/// cast to sbyte, which truncates toward zero and throws OverflowException outside -128 to
		/// 127. The two sbytes then multiply in int arithmetic, so 5 * 2.7 becomes 5 * 2 = 10.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The right null value is a decimal and is compared by decimal equality, which
				// ignores scale, so 1.0 and 1.00 both match a null value of 1.
				decimal col2NullValue = (col2CheckNull) ? _columns[1].NullValue.decimalValue : 0;
				long nullResultValue = _resultColumn.NullValue.longValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						// Both factors lie in -128..127, so the int product ranges from -16256 to
						// 16384 and widening it to long is exact.
						res[i] = (long)(col1[i] * (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (long)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Int

		/// <summary>
		/// Multiplies sbyte by decimal and stores the result as int, with the same truncation of
		/// the decimal to sbyte: -4 * 3.9 becomes -4 * 3 = -12. The int product always stays within
		/// -16256 to 16384.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal col2NullValue = (col2CheckNull) ? _columns[1].NullValue.decimalValue : 0;
				int nullResultValue = _resultColumn.NullValue.intValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (int)(col1[i] * (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (int)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Short

		/// <summary>
		/// Multiplies sbyte by decimal and stores the result as short. After the decimal is
		/// truncated to sbyte, the product lies in -16256 to 16384, which fits in short, so the
		/// narrowing keeps the value: -128 * -128 stores 16384.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal col2NullValue = (col2CheckNull) ? _columns[1].NullValue.decimalValue : 0;
				short nullResultValue = _resultColumn.NullValue.shortValue;
				for(int i=0; i<count; i++)
				{
					// The null test uses the decimal value before truncation, so only an exact
					// match counts. A value of 0.5 with a null value of 0 is not null, even though
					// it truncates to 0.
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (short)(col1[i] * (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (short)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		#endregion

		#region SByte * SByte

		/// <summary>
		/// Multiplies sbyte by decimal and narrows the result to sbyte. The int product of two
		/// sbytes can leave the sbyte range; in an unchecked context the cast keeps the low eight
		/// bits, so 16 * 8 = 128 stores -128.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal col2NullValue = (col2CheckNull) ? _columns[1].NullValue.decimalValue : 0;
				sbyte nullResultValue = _resultColumn.NullValue.sbyteValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (sbyte)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Byte

		/// <summary>
		/// Multiplies sbyte by decimal and narrows the result to byte. A negative int product keeps
		/// its low eight bits in an unchecked context, so -1 * 1.0 becomes -1 and stores 255.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal col2NullValue = (col2CheckNull) ? _columns[1].NullValue.decimalValue : 0;
				byte nullResultValue = _resultColumn.NullValue.byteValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (byte)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Char

		/// <summary>
		/// Multiplies sbyte by decimal and casts the result to char. The low sixteen bits of the
		/// int product become the code unit, so 10 * 6.5 becomes 10 * 6 = 60 and stores code 60.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal col2NullValue = (col2CheckNull) ? _columns[1].NullValue.decimalValue : 0;
				char nullResultValue = _resultColumn.NullValue.charValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (char)(col1[i] * (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (char)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Double

		/// <summary>
		/// Multiplies sbyte by decimal and stores the result as double. The int product converts
		/// exactly, so 7 * -2.2 becomes 7 * -2 and stores -14.0.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal col2NullValue = (col2CheckNull) ? _columns[1].NullValue.decimalValue : 0;
				double nullResultValue = _resultColumn.NullValue.doubleValue;
				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (double)(col1[i] * (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (double)(col1[i] * (sbyte)col2[i]);
				}
			}
		}

		#endregion

		#region SByte * Float

		/// <summary>
		/// Multiplies sbyte by decimal and stores the result as float, with the same truncation of
		/// the decimal operand. Every product in -16256 to 16384 is exact in float, so 9 * 9.99
		/// becomes 9 * 9 and stores 81.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal col2NullValue = (col2CheckNull) ? _columns[1].NullValue.decimalValue : 0;
				float nullResultValue = _resultColumn.NullValue.floatValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (float)(col1[i] * (sbyte)col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (float)(col1[i] * (sbyte)col2[i]);
				}
			}
		}
		#endregion

		#region SByte * Decimal

		/// <summary>
		/// Multiplies sbyte by decimal and stores the result as decimal. Of the overloads with a
		/// decimal right operand, only this one does not cast col2 to sbyte, so 3 * 1.25 stores
		/// 3.75. Decimal multiplication throws OverflowException if the product exceeds the decimal
		/// range.
		/// </summary>
		internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				sbyte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				decimal col2NullValue = (col2CheckNull) ? _columns[1].NullValue.decimalValue : 0;
				decimal nullResultValue = _resultColumn.NullValue.decimalValue;

				for(int i=0; i<count; i++)
				{
					// A null operand is detected before multiplying, so a null value large enough
					// to overflow the product is never multiplied.
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						// The sbyte is widened to decimal, so the product keeps the fraction of the
						// decimal operand.
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#endregion //SByte Multiply
		
		#region Byte Multiply
		
		#region Byte * Long

		/// <summary>
		/// Multiplies byte by long and stores the result as long. The byte is promoted to long, so
		/// the product uses long arithmetic: 200 * 3 stores 600.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				long col2NullValue = (col2CheckNull) ? _columns[1].NullValue.longValue : 0;
				long nullResultValue = _resultColumn.NullValue.longValue;

				for(int i=0; i<count; i++)
				{
					// Only rows that fail this test are multiplied. When neither column allows
					// null, the condition is always false and every row gets the product.
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (long)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		#endregion
		
		#region Byte * Int

		/// <summary>
		/// Multiplies byte by long and narrows the result to int. In an unchecked context the cast
		/// keeps the low 32 bits of the long product: 2 * 3000000000 = 6000000000 stores
		/// 1705032704.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				long col2NullValue = (col2CheckNull) ? _columns[1].NullValue.longValue : 0;
				int nullResultValue = _resultColumn.NullValue.intValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		#endregion
		
		#region Byte * Short

		/// <summary>
		/// Multiplies byte by long and narrows the result to short, keeping the low 16 bits in an
		/// unchecked context: 2 * 20000 = 40000 stores -25536.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				long col2NullValue = (col2CheckNull) ? _columns[1].NullValue.longValue : 0;
				short nullResultValue = _resultColumn.NullValue.shortValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region Byte * SByte

		/// <summary>
		/// Multiplies byte by long and narrows the result to sbyte. Only the low eight bits are
		/// kept in an unchecked context, so 255 * 1 stores -1.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				long col2NullValue = (col2CheckNull) ? _columns[1].NullValue.longValue : 0;
				sbyte nullResultValue = _resultColumn.NullValue.sbyteValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region Byte * Byte

		/// <summary>
		/// Multiplies byte by long and narrows the result to byte. 16 * 17 = 272 keeps its low
		/// eight bits and stores 16.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				long col2NullValue = (col2CheckNull) ? _columns[1].NullValue.longValue : 0;
				byte nullResultValue = _resultColumn.NullValue.byteValue;

				for(int i=0; i<count; i++)
				{
					// The left null value is a byte and is compared with the raw byte element, so
					// a byte column whose null value is 0 turns every zero row into a null result.
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion
		
		#region Byte * Char

		/// <summary>
		/// Multiplies byte by long and casts the result to char. 2 * 40000 = 80000 keeps its low
		/// sixteen bits and stores code 14464.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				long col2NullValue = (col2CheckNull) ? _columns[1].NullValue.longValue : 0;
				char nullResultValue = _resultColumn.NullValue.charValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region Byte * Double

		/// <summary>
		/// Multiplies byte by long and stores the result as double. The long product converts to
		/// the nearest double, which is exact up to 2^53 in magnitude, so 4 * 250 stores 1000.0.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				long col2NullValue = (col2CheckNull) ? _columns[1].NullValue.longValue : 0;
				double nullResultValue = _resultColumn.NullValue.doubleValue;
				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (double)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region Byte * Float

		/// <summary>
		/// Multiplies byte by long and stores the result as float. The long product is rounded to
		/// the nearest float, which is exact only up to 2^24 in magnitude, so 1 * 16777217 stores
		/// 16777216.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				long col2NullValue = (col2CheckNull) ? _columns[1].NullValue.longValue : 0;
				float nullResultValue = _resultColumn.NullValue.floatValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (float)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
		
		#endregion

		#region Byte * Decimal

		/// <summary>
		/// Multiplies byte by long and stores the result as decimal. Every long converts to decimal
		/// exactly, so the result equals the long product: 255 * -2 stores -510.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				long col2NullValue = (col2CheckNull) ? _columns[1].NullValue.longValue : 0;
				decimal nullResultValue = _resultColumn.NullValue.decimalValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
	
		#endregion

		#region Byte * Long

		/// <summary>
		/// Multiplies a byte column by an int column. The product is computed in long arithmetic when
		/// the result type is long, so it does not wrap.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				// The int null value is matched against the col2 element before widening, so the
				// null test does not depend on the long multiplication.
				int col2NullValue = (col2CheckNull) ? _columns[1].NullValue.intValue : 0;
				long nullResultValue = _resultColumn.NullValue.longValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						// The byte is widened to long before multiplying, so the product cannot
						// wrap. For example, 255 * int.MaxValue is stored exactly.
						res[i] = (long)col1[i] * col2[i];
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (long)col1[i] * col2[i];
				}
			}
		}

		#endregion

		#region Byte * Int

		/// <summary>
		/// Multiplies byte by int and stores the result as int. The byte is promoted to int, so the
		/// product uses int arithmetic: 100 * 50 stores 5000.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				int col2NullValue = (col2CheckNull) ? _columns[1].NullValue.intValue : 0;
				int nullResultValue = _resultColumn.NullValue.intValue;

				for(int i=0; i<count; i++)
				{
					// The result null value is copied as is, so a result column whose null value
					// is itself a possible product cannot tell the two apart afterwards.
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
		
		#endregion
		
		#region Byte * Short

		/// <summary>
		/// Multiplies byte by int and narrows the result to short, keeping the low 16 bits of the
		/// int product in an unchecked context: 255 * 200 = 51000 stores -14536.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				int col2NullValue = (col2CheckNull) ? _columns[1].NullValue.intValue : 0;
				short nullResultValue = _resultColumn.NullValue.shortValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region Byte * SByte

		/// <summary>
		/// Multiplies byte by int and narrows the result to sbyte. 3 * 50 = 150 keeps its low eight
		/// bits and stores -106 in an unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				int col2NullValue = (col2CheckNull) ? _columns[1].NullValue.intValue : 0;
				sbyte nullResultValue = _resultColumn.NullValue.sbyteValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region Byte * Byte

		/// <summary>
		/// Multiplies byte by int and narrows the result to byte. 10 * -1 = -10 keeps its low eight
		/// bits and stores 246.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				int col2NullValue = (col2CheckNull) ? _columns[1].NullValue.intValue : 0;
				byte nullResultValue = _resultColumn.NullValue.byteValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion
		
		#region Byte * Char

		/// <summary>
		/// Multiplies byte by int and casts the result to char. 100 * 1000 = 100000 keeps its low
		/// sixteen bits and stores code 34464.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				int col2NullValue = (col2CheckNull) ? _columns[1].NullValue.intValue : 0;
				char nullResultValue = _resultColumn.NullValue.charValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region Byte * Double

		/// <summary>
		/// Multiplies byte by int and stores the result as double. The product is formed in int
		/// arithmetic and only then converted, so the double receives the int result: 7 * -3 stores
		/// -21.0.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				int col2NullValue = (col2CheckNull) ? _columns[1].NullValue.intValue : 0;
				double nullResultValue = _resultColumn.NullValue.doubleValue;

				for(int i=0; i<count; i++)
				{
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (double)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}

		#endregion
		
		#region Byte * Float

		/// <summary>
		/// Multiplies byte by int and stores the result as float. The int product is computed first
		/// and then rounded to the nearest float, which is exact up to 2^24 in magnitude, so 3 *
		/// 1000 stores 3000.0.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool col1CheckNull = _columns[0].AllowNull;
				bool col2CheckNull = _columns[1].AllowNull;

				byte col1NullValue = (col1CheckNull) ? _columns[0].NullValue.byteValue : (byte)0;
				int col2NullValue = (col2CheckNull) ? _columns[1].NullValue.intValue : 0;
				float nullResultValue = _resultColumn.NullValue.floatValue;

				for(int i=0; i<count; i++)
				{
					// As in every overload here, a null on either side wins over the other
					// operand, so no row mixes a null value into a product.
					if((col1CheckNull && col1NullValue == col1[i])
						|| (col2CheckNull && col2NullValue == col2[i]))
					{
						res[i] = nullResultValue;
					}
					else
					{
						res[i] = (float)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for(int i=0; i<count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}
		
		#endregion
		
		#endregion //Byte Multiply	
	
		#endregion
	}

	#endregion
}
#endregion
