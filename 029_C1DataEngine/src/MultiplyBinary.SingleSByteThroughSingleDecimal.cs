/*
 * Multiplies a float column row by row with a second column of sbyte, byte, char, double, float or
 * decimal values, and writes each product into a result array of a chosen type. Every Op overload
 * has the same shape. When _allowNull is false it loops straight over the first count rows.
 * Otherwise it reads each input column's null sentinel and the result column's sentinel once, then
 * writes the result sentinel for any row where an input matches its sentinel, and the converted
 * product for the rest. The product is computed in the type C# promotes the operands to (float, or
 * double when col2 is double; decimal col2 is narrowed to float first) and then converted to the
 * element type of res.
 */
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class MultiplyBinary : BinaryOperation
	{
		#region SbSb

		/// <summary>
		/// Multiplies col1[i] by col2[i] for i from 0 to count-1 and stores each product in res as
		/// sbyte; every array needs at least count elements, and a count of zero or less leaves res
		/// untouched.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			// This flag chooses between the sentinel-checking loop and a plain loop; when it is
			// false, no input value is ever mapped to the result column's null value.
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				// The sentinel is read only for a column that allows nulls; the 0 fallback is
				// never compared, because b0 short-circuits the test below, so a real zero in a
				// non-nullable column is not treated as null.
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// Read once before the loop, so each null row only copies this value.
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					// A row counts as null if either operand equals its own column's sentinel; a
					// NaN sentinel in col1 never compares equal to anything, so NaN rows fall
					// through to the multiply.
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					// sbyte promotes to float, so the product is a float and the cast truncates
					// toward zero: 2.5f * -3 gives -7.5f, stored as -7. For products outside
					// -128..127 the converted value is unspecified in an unchecked context.
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				// Same conversion as the null-aware loop, without any per-row comparison.
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SbB

		/// <summary>
		/// Same null handling as the sbyte-result overload, but the float product is truncated to
		/// byte: 2.5f * 3 = 7.5f is stored as 7. Negative products and products above 255 fall
		/// outside byte's range.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The byte written for any row where either input holds its column's sentinel.
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SbC

		/// <summary>
		/// Stores the float product as a char code unit: 32.5f * 2 = 65f becomes code 65, and a
		/// product such as 65.9f also becomes 65 because the fraction is dropped.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The char sentinel of the result column, copied into every null row.
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SbD

		/// <summary>
		/// The multiply happens in float, because sbyte promotes only to float; the product is
		/// widened to double on assignment, so res carries float rounding rather than the result of
		/// a double multiply.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					// Implicit float-to-double widening; no cast is needed and no precision is
					// gained.
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		#endregion

		#region SbF

		/// <summary>
		/// Float-result variant; the (float) cast is an identity, so the results match plain float
		/// multiplication, including infinities and NaN.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// The float sentinel of the result column; a NaN here would still be written as-is
				// to null rows.
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region SbM

		/// <summary>
		/// Converts each float product to decimal. That conversion keeps at most seven significant
		/// digits and throws OverflowException when the product is NaN, infinite or beyond
		/// decimal's range, which stops the loop with the earlier rows already written.
		/// </summary>
		internal override void Op(float[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				sbyte n1 = b1 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				// Decimal sentinel of the result column, used unchanged for null rows.
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					// The conversion is applied after the float multiply, so 0.1f * 3 is rounded
					// in float first and then converted.
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region BL

		/// <summary>
		/// byte operand, long result: byte promotes to float, and the float product is truncated to
		/// long, so 1.9f * 4 = 7.6f is stored as 7.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				// The byte sentinel is compared against col2[i] as an integer, so only an exact
				// byte match marks the row null.
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region BI

		/// <summary>
		/// Int result, truncated toward zero rather than rounded down: -1.5f * 3 = -4.5f is stored
		/// as -4.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				// Int sentinel written for rows where either input is null.
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region BS

		/// <summary>
		/// Short result from a float times byte product; 1000.5f * 2 = 2001f is stored as 2001,
		/// while products outside -32768..32767 do not fit.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				// Short sentinel of the result column.
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region BSb

		/// <summary>
		/// sbyte result from a byte operand: 20f * 10 = 200f lies outside sbyte's range, so such a
		/// row does not hold 200.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				// sbyte sentinel copied into null rows.
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region BB

		/// <summary>
		/// Byte result from a byte operand; 0.5f * 255 = 127.5f is stored as 127.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region BC

		/// <summary>
		/// Char result: the float product is truncated to a code unit, as in the sbyte-operand char
		/// overload.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region BD

		/// <summary>
		/// Double result: the multiply runs in float and is then widened, so 0.1f * 10 keeps its
		/// float rounding.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					// Widening assignment; the float product is not recomputed at double
					// precision.
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		#endregion

		#region BF

		/// <summary>
		/// Float result from a byte operand; the (float) cast is an identity.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region BM

		/// <summary>
		/// Decimal result from a byte operand; the same OverflowException applies when the float
		/// product is NaN or infinite, for example when col1[i] is infinity and col2[i] is nonzero.
		/// </summary>
		internal override void Op(float[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				byte n1 = b1 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region CL

		/// <summary>
		/// char operand: col2[i] promotes through its numeric code to float before the multiply, so
		/// a char with code 100 times 0.5f yields 50f, stored as 50.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				// The char sentinel is compared by code unit, so only that exact code marks the
				// row null.
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region CI

		/// <summary>
		/// Int result from a char operand; a char with code 3 times 2.9f gives 8.7f (after float
		/// rounding), stored as 8.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region CS

		/// <summary>
		/// Short result from a char operand; codes above 32767 times 1f already exceed short's
		/// range.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				// Short sentinel written for null rows.
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region CSb

		/// <summary>
		/// sbyte result from a char operand; only products in -128..127 are represented exactly
		/// after truncation.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region CB

		/// <summary>
		/// Byte result from a char operand; a char with code 10 times 2.5f gives 25f, stored as 25.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region CC

		/// <summary>
		/// Char result from a char operand; 2f times a char with code 40 gives code 80 in res.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				// Char sentinel of the result column.
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region CD

		/// <summary>
		/// Double result from a char operand; the product is computed in float and widened on
		/// assignment.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		#endregion

		#region CF

		/// <summary>
		/// Float result from a char operand; the (float) cast is an identity.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region CM

		/// <summary>
		/// Decimal result from a char operand; the float product goes through the float-to-decimal
		/// conversion, with its seven-digit limit and overflow exception.
		/// </summary>
		internal override void Op(float[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				char n1 = b1 ? _columns[1].NullValue.charValue : (char)0;
				// Decimal sentinel copied into null rows.
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region DL

		/// <summary>
		/// double operand: col1[i] is widened to double, so the product is a double before
		/// truncation to long; 1.5f * 2.5 = 3.75 is stored as 3.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				// The double sentinel is matched with exact ==, so a value that differs from it
				// only by rounding is treated as data.
				double n1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region DI

		/// <summary>
		/// Int result from a double product; -0.5f * 3.0 = -1.5 is stored as -1.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				// Int sentinel of the result column.
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region DS

		/// <summary>
		/// Short result from a double product, truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region DSb

		/// <summary>
		/// sbyte result from a double product; 4f * 31.9 = 127.6 is stored as 127, the top of
		/// sbyte's range.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region DB

		/// <summary>
		/// Byte result from a double product; 0.5f * 3.0 = 1.5 is stored as 1.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region DC

		/// <summary>
		/// Char result from a double product, truncated to a code unit.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				// Char sentinel written for null rows.
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region DD

		/// <summary>
		/// Both operands end up as double: the float is widened first and the multiply runs at
		/// double precision, so the (double) cast is an identity.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					// Unlike the float-by-byte double overload, the product here is a double
					// multiply, not a widened float.
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (double)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region DF

		/// <summary>
		/// The double product is narrowed to float; 1e30f * 1e10 = 1e40 exceeds float's range and
		/// becomes positive infinity.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				// Float sentinel of the result column.
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region DM

		/// <summary>
		/// Converts each double product to decimal; this throws OverflowException on NaN, infinity
		/// or magnitudes beyond decimal's range, leaving the earlier rows already written.
		/// </summary>
		internal override void Op(float[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				double n1 = b1 ? _columns[1].NullValue.doubleValue : (double)0;
				// Decimal sentinel copied into null rows.
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region FL

		/// <summary>
		/// Both operands are float, so the product is a float multiply truncated to long; 3.5f * 2f
		/// = 7f is stored as 7.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				// Each column's own sentinel is used, so the two float columns may mark nulls with
				// different values.
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region FI

		/// <summary>
		/// Int result from a float product; 2.5f * 2.5f = 6.25f is stored as 6.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				int nullRes = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region FS

		/// <summary>
		/// Short result from a float product, truncated toward zero.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				// Short sentinel written for null rows.
				short nullRes = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region FSb

		/// <summary>
		/// sbyte result from a float product; 10f * 12.8f = 128f is already outside sbyte's range.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				sbyte nullRes = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region FB

		/// <summary>
		/// Byte result from a float product; 1.5f * 1.5f = 2.25f is stored as 2.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				byte nullRes = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region FC

		/// <summary>
		/// Char result from a float product; the fraction is dropped before the value becomes a
		/// code unit.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				char nullRes = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region FD

		/// <summary>
		/// Double result: the product is computed in float and only widened on assignment, so 0.1f
		/// * 0.1f keeps float rounding.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				double nullRes = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					// Widening assignment of a float product; no double multiply takes place.
					res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		#endregion

		#region FF

		/// <summary>
		/// Float result from two float columns; the (float) cast is an identity, and overflow gives
		/// infinity rather than an exception.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				// Float sentinel of the result column.
				float nullRes = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region FM

		/// <summary>
		/// Decimal result from a float product; NaN, infinity or out-of-range products throw
		/// OverflowException during the conversion.
		/// </summary>
		internal override void Op(float[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				float n1 = b1 ? _columns[1].NullValue.floatValue : (float)0;
				// Decimal sentinel copied into null rows.
				decimal nullRes = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		#endregion

		#region ML

		/// <summary>
		/// decimal operand: col2[i] is narrowed to float before the multiply, so the product is
		/// computed in float; 1.5f * 2.25m becomes 1.5f * 2.25f = 3.375f, stored as 3.
		/// </summary>
		internal override void Op(float[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool b0 = _columns[0].AllowNull;
				bool b1 = _columns[1].AllowNull;
				float n0 = b0 ? _columns[0].NullValue.floatValue : (float)0;
				// The null test compares the decimal sentinel against col2[i] exactly, before any
				// narrowing, so two decimals that round to the same float are still told apart.
				decimal n1 = b1 ? _columns[1].NullValue.decimalValue : (decimal)0;
				long nullRes = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count; i++)
				{
					if ((b0 && n0 == col1[i]) || (b1 && n1 == col2[i]))
					{
						res[i] = nullRes;
						continue;
					}
					// The explicit cast is required because C# defines no float-by-decimal
					// multiply, and decimal digits beyond float's precision are lost here.
					res[i] = (long)(col1[i] * (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					res[i] = (long)(col1[i] * (float)col2[i]);
				}
			}
		}

		#endregion
	}
}
