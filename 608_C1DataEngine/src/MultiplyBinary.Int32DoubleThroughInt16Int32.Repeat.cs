/*
 * Multiplies two columns element by element and writes each product into a result column, with
 * overloads of Op for int or short left operands combined with various right-operand and result
 * element types. Every overload follows the same shape. When _allowNull is set, it reads the null
 * markers of both input columns and of _resultColumn once, then writes the result marker for any
 * row where an operand equals its column's marker. Otherwise it multiplies directly. Both paths
 * test _cancelled before each element. The overloads differ only in which arithmetic type forms
 * the product and how that product is converted to the result type.
 */
using System.Reflection;
using SmartAssembly.Attributes;
namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Multiplies an int by a double in double arithmetic, because the int is widened first,
		/// and then converts the product to decimal. That conversion throws OverflowException for
		/// NaN, infinity or a magnitude beyond decimal's range. Example: 4 × 0.25 = 1.0, stored as
		/// 1m.
		/// </summary>
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			// _allowNull chooses between the checking loop and a plain loop. When it is false, no
			// element is compared with any null marker, so a value equal to a marker is multiplied
			// like any other.
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				double num2 = flag2 ? _columns[1].NullValue.doubleValue : 0.0;
				// The result column's marker is read once, before the loop, and reused for every
				// null row.
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				int i = 0;
				// The cancel flag is read before each element, so a cancel stops at the current
				// index and leaves res from there up to count - 1 unwritten. A count of zero or
				// less writes nothing. col1, col2 and res must each hold at least count elements.
				while (i < count && !_cancelled)
				{
					// Null propagates: one matching operand makes the whole row null. Example:
					// with a left marker of -1, the pair (-1, 3.5) stores the result marker, not
					// -3.5.
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				// Without null handling, every index below count is multiplied with the same
				// conversion as the checked path.
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (decimal)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The int is converted to float, which is exact only up to 2^24 in magnitude. The product
		/// is formed in float, and the cast to long truncates toward zero. Example: 7 × 2.5f =
		/// 17.5, stored as 17.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				float num2 = flag2 ? _columns[1].NullValue.floatValue : 0f;
				long longValue = _resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// Truncation is toward zero for negatives too: -7 × 2.5f = -17.5, stored
						// as -17.
						res[i] = (long)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (long)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// Same float product as the long overload, truncated toward zero to int. Example: 3 × 1.5f
		/// = 4.5, stored as 4.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				float num2 = flag2 ? _columns[1].NullValue.floatValue : 0f;
				int intValue = _resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (int)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The float product is truncated toward zero to short. Example: 4 × 2.5f = 10, stored as
		/// 10.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				float num2 = flag2 ? _columns[1].NullValue.floatValue : 0f;
				short shortValue = _resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (short)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The float product is truncated toward zero to sbyte. Example: -3 × 2.5f = -7.5, stored
		/// as -7.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				float num2 = flag2 ? _columns[1].NullValue.floatValue : 0f;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (sbyte)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The float product is truncated toward zero to byte. Example: 6 × 1.5f = 9, stored as 9.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				float num2 = flag2 ? _columns[1].NullValue.floatValue : 0f;
				byte byteValue = _resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (byte)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The float product is truncated to a UTF-16 code unit. Example: 13 × 5f = 65, stored as
		/// 'A'.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				float num2 = flag2 ? _columns[1].NullValue.floatValue : 0f;
				char charValue = _resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (char)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The product is formed in float and only then widened to double, so the result carries
		/// float precision. Example: 1 × 0.1f stores about 0.10000000149 rather than 0.1.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				float num2 = flag2 ? _columns[1].NullValue.floatValue : 0f;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						// No cast is written because float converts implicitly to double.
						res[i] = col1[i] * col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * col2[num3];
				}
			}
		}

		/// <summary>
		/// The product is already float, so the cast changes nothing. Precision is float's for both
		/// the converted int and the product.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				float num2 = flag2 ? _columns[1].NullValue.floatValue : 0f;
				float floatValue = _resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = (float)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (float)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The float product is converted to decimal. That conversion keeps at most seven
		/// significant digits and throws OverflowException for NaN, infinity or out-of-range
		/// values. Example: 3 × 0.1f is about 0.3000000119, stored as 0.3m.
		/// </summary>
		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				float num2 = flag2 ? _columns[1].NullValue.floatValue : 0f;
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (decimal)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// col2 is converted to int before the multiply. That conversion truncates toward zero and
		/// throws OverflowException outside int's range. The product is formed in 32-bit int and
		/// then widened to long. Example: 3 × 2.7m becomes 3 × 2 = 6.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
				long longValue = _resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						// The int conversion of col2 runs before the multiply, so the widening to
						// long applies only to the finished int product.
						res[i] = col1[i] * (int)col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * (int)col2[num3];
				}
			}
		}

		/// <summary>
		/// Same truncating conversion of col2, with the int product stored directly. Example: 5 ×
		/// -1.5m becomes 5 × -1 = -5.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
				int intValue = _resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] * (int)col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * (int)col2[num3];
				}
			}
		}

		/// <summary>
		/// The int product is cast to short, which in an unchecked context keeps the low 16 bits.
		/// Example: 200 × 200m = 40000, stored as -25536.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
				short shortValue = _resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] * (int)col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (short)(col1[num3] * (int)col2[num3]);
				}
			}
		}

		/// <summary>
		/// The int product is cast to sbyte, keeping the low 8 bits when unchecked. Example: 10 ×
		/// 13.9m becomes 10 × 13 = 130, stored as -126.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * (int)col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (sbyte)(col1[num3] * (int)col2[num3]);
				}
			}
		}

		/// <summary>
		/// The int product is cast to byte, keeping the low 8 bits when unchecked. Example: 20 ×
		/// 15m = 300, stored as 44.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
				byte byteValue = _resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * (int)col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (byte)(col1[num3] * (int)col2[num3]);
				}
			}
		}

		/// <summary>
		/// The int product is cast to a UTF-16 code unit. Example: 7 × 10.5m becomes 7 × 10 = 70,
		/// stored as 'F'.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
				char charValue = _resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] * (int)col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (char)(col1[num3] * (int)col2[num3]);
				}
			}
		}

		/// <summary>
		/// The int product of col1 and the truncated col2 converts implicitly and exactly to
		/// double. Example: 3 × 2.5m becomes 3 × 2, stored as 6.0.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] * (int)col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * (int)col2[num3];
				}
			}
		}

		/// <summary>
		/// The int product converts implicitly to float, which rounds above 2^24 in magnitude.
		/// Example: 4097 × 4097m = 16785409, stored as 16785408f.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
				float floatValue = _resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] * (int)col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * (int)col2[num3];
				}
			}
		}

		/// <summary>
		/// Unlike the other decimal-operand overloads, col2 is not converted to int here. Decimal
		/// multiplication throws OverflowException if the product exceeds decimal's range.
		/// </summary>
		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				int num = flag ? _columns[0].NullValue.intValue : 0;
				decimal num2 = flag2 ? _columns[1].NullValue.decimalValue : 0m;
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						// col1 widens to decimal before the multiply, so the fraction of col2 is
						// kept: 3 × 2.5m stores 7.5.
						res[i] = col1[i] * col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					// Same widening of col1 to decimal as in the checked path above.
					res[num3] = col1[num3] * col2[num3];
				}
			}
		}

		/// <summary>
		/// The short is widened to long, so the product is formed in 64 bits. Example: 300 ×
		/// 10000000000 = 3000000000000.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				long num2 = flag2 ? _columns[1].NullValue.longValue : 0;
				long longValue = _resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * col2[num3];
				}
			}
		}

		/// <summary>
		/// The 64-bit product is cast to int, which in an unchecked context keeps the low 32 bits.
		/// Example: 2 × 3000000000 = 6000000000, stored as 1705032704.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				long num2 = flag2 ? _columns[1].NullValue.longValue : 0;
				int intValue = _resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = (int)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (int)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The 64-bit product is cast to short, keeping the low 16 bits when unchecked. Example:
		/// 300 × 200 = 60000, stored as -5536.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				long num2 = flag2 ? _columns[1].NullValue.longValue : 0;
				short shortValue = _resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (short)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The 64-bit product is cast to sbyte, keeping the low 8 bits when unchecked. Example: 3 ×
		/// 50 = 150, stored as -106.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				long num2 = flag2 ? _columns[1].NullValue.longValue : 0;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (sbyte)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The 64-bit product is cast to byte, keeping the low 8 bits when unchecked. Example: -1 ×
		/// 1 = -1, stored as 255.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				long num2 = flag2 ? _columns[1].NullValue.longValue : 0;
				byte byteValue = _resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (byte)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The 64-bit product is cast to a UTF-16 code unit. Example: 2 × 33 = 66, stored as 'B'.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				long num2 = flag2 ? _columns[1].NullValue.longValue : 0;
				char charValue = _resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (char)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The long product converts implicitly to double, which is exact only up to 2^53 in
		/// magnitude.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				long num2 = flag2 ? _columns[1].NullValue.longValue : 0;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * col2[num3];
				}
			}
		}

		/// <summary>
		/// The long product converts implicitly to float, which is exact only up to 2^24 in
		/// magnitude. Example: 3 × 7 stores 21f exactly.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				long num2 = flag2 ? _columns[1].NullValue.longValue : 0;
				float floatValue = _resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * col2[num3];
				}
			}
		}

		/// <summary>
		/// Converting the long product to decimal is always exact, because decimal covers the whole
		/// long range.
		/// </summary>
		internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				long num2 = flag2 ? _columns[1].NullValue.longValue : 0;
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = decimalValue;
					}
					else
					{
						res[i] = (decimal)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (decimal)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The short is widened only to int, so the multiply is 32-bit and the product is widened
		/// to long afterwards. The stored long therefore never lies outside int's range. Example:
		/// -300 × 70000 = -21000000.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
				long longValue = _resultColumn.NullValue.longValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = longValue;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * col2[num3];
				}
			}
		}

		/// <summary>
		/// A plain 32-bit product of the widened short and the int, stored without conversion.
		/// Example: 12 × -5 = -60.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
				int intValue = _resultColumn.NullValue.intValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = intValue;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * col2[num3];
				}
			}
		}

		/// <summary>
		/// The int product is cast to short, keeping the low 16 bits when unchecked. Example: 256 ×
		/// 256 = 65536, stored as 0.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
				short shortValue = _resultColumn.NullValue.shortValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = shortValue;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (short)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The int product is cast to sbyte, keeping the low 8 bits when unchecked. Example: 12 ×
		/// 11 = 132, stored as -124.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = sbyteValue;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (sbyte)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The int product is cast to byte, keeping the low 8 bits when unchecked. Example: 16 × 17
		/// = 272, stored as 16.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
				byte byteValue = _resultColumn.NullValue.byteValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = byteValue;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (byte)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The int product is cast to a UTF-16 code unit. Example: 9 × 10 = 90, stored as 'Z'.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
				char charValue = _resultColumn.NullValue.charValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = charValue;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = (char)(col1[num3] * col2[num3]);
				}
			}
		}

		/// <summary>
		/// The int product converts implicitly and exactly to double, with the value already
		/// limited to int's range by the 32-bit multiply.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = doubleValue;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					res[num3] = col1[num3] * col2[num3];
				}
			}
		}

		/// <summary>
		/// The int product converts implicitly to float, which rounds above 2^24 in magnitude.
		/// Example: 4097 × 4097 = 16785409, stored as 16785408f.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				short num = flag ? _columns[0].NullValue.shortValue : ((short)0);
				int num2 = flag2 ? _columns[1].NullValue.intValue : 0;
				float floatValue = _resultColumn.NullValue.floatValue;
				int i = 0;
				while (i < count && !_cancelled)
				{
					if ((flag && num == col1[i]) || (flag2 && num2 == col2[i]))
					{
						res[i] = floatValue;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
					i++;
				}
			}
			else
			{
				for (int num3 = 0; num3 < count && !_cancelled; num3++)
				{
					// Same conversion as the checked path, applied to every index below count
					// until cancelled.
					res[num3] = col1[num3] * col2[num3];
				}
			}
		}
	}
}
