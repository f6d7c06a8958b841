/*
 * Divides a byte column element by element by a second column of bytes, chars, doubles or floats,
 * and writes each quotient into a result array of the type the caller picks. Each Op override
 * handles one divisor type and one result type, and all of them follow one pattern. If akj is
 * true, the method reads AllowNull and NullValue from f[0] and f[1] for the two operands and the
 * result null from g.NullValue. It then writes that result null wherever either operand holds its
 * marker. Otherwise it divides every row. Every loop walks indices 0 to count - 1 and stops early
 * once akk is true.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// 
	/// 
	/// Division	  
	/// 
	/// </summary>
	internal class DivBinary : BinaryOperation
	{
		#region implemented abstract members of BinaryOperation

		/// <summary>
		/// Stores col1[i] / col2[i] widened to long for each i below count. Both bytes promote to
		/// int, so this is integer division truncating toward zero: 200 and 7 give 28. A zero in
		/// col2 on a row that is not treated as null throws DivideByZeroException. col1, col2 and
		/// res must each hold at least count elements, and a count of zero or less writes nothing.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, long[] res, int count)
		{
			// When akj is false the null markers are ignored and every row is divided. When it is
			// true, a row whose operand equals the marker of a column that allows nulls gets the
			// result null instead of a quotient.
			if (akj)
			{
				// The flags and markers are read once here, so the per-row test compares only
				// locals.
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				// For a column that does not allow nulls the marker is left at 0. The && in the
				// row test short-circuits on the false flag, so a genuine 0 operand is never
				// mistaken for null.
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				byte null2 = hasnull2 ? f[1].NullValue.ByteValue : (byte)0;
				long nullvalue = g.NullValue.a;
				// akk is checked before every row, so the loop can end part way. Rows from that
				// index on keep whatever res already held.
				for (int i = 0; i < count && !akk; i++)
				{
					// A null in either operand makes the result null. This test runs before the
					// division, so a null-marked 0 in col2 never reaches the divide.
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				// Same division with no null test, so a row holding a marker value is divided as a
				// plain number.
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same as the long version, but the int quotient is stored directly and the result null is
		/// read from g.NullValue.b.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				byte null2 = hasnull2 ? f[1].NullValue.ByteValue : (byte)0;
				int nullvalue = g.NullValue.b;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The int quotient is cast to short. With a byte dividend and a divisor of at least 1, the
		/// quotient is at most 255, so the value is kept: 255 over 1 stores 255.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				byte null2 = hasnull2 ? f[1].NullValue.ByteValue : (byte)0;
				short nullvalue = g.NullValue.c;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Same pattern, with the int quotient cast to sbyte and g.NullValue.d as the result null:
		/// 100 over 4 stores 25.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				byte null2 = hasnull2 ? f[1].NullValue.ByteValue : (byte)0;
				sbyte nullvalue = g.NullValue.d;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// A byte quotient never exceeds its dividend, so the cast back to byte keeps the value:
		/// 255 over 3 stores 85.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				byte null2 = hasnull2 ? f[1].NullValue.ByteValue : (byte)0;
				byte nullvalue = g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient is stored as the char with that code, so 130 over 2 stores the char with
		/// code 65.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				byte null2 = hasnull2 ? f[1].NullValue.ByteValue : (byte)0;
				char nullvalue = g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The division is done in integers before widening to double, so 7 over 2 stores 3.0, not
		/// 3.5. A zero divisor still throws rather than giving infinity.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				byte null2 = hasnull2 ? f[1].NullValue.ByteValue : (byte)0;
				double nullvalue = g.NullValue.DoubleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// As with double, the truncated int quotient is converted to float: 9 over 4 stores 2f.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				byte null2 = hasnull2 ? f[1].NullValue.ByteValue : (byte)0;
				float nullvalue = g.NullValue.SingleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The cast applies to the int quotient, so the fraction is lost before the decimal is
		/// built: 7 over 2 stores 3m.
		/// </summary>
		internal override void Op(byte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				byte null2 = hasnull2 ? f[1].NullValue.ByteValue : (byte)0;
				decimal nullvalue = g.NullValue.i;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// col2 holds chars, which promote to int like bytes, so each row is integer division by
		/// the character code: 130 over 'A' (code 65) gives 2. The col2 marker is read as a char. A
		/// char with code 0 as divisor on a non-null row throws DivideByZeroException.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				// The placeholder (char)0 is never compared while hasnull2 is false, because the
				// row test short-circuits.
				char null2 = hasnull2 ? f[1].NullValue.CharValue : ((char)0);
				long nullvalue = g.NullValue.a;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same char-divisor integer division, stored directly as int: 200 over the char with code
		/// 3 stores 66.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				char null2 = hasnull2 ? f[1].NullValue.CharValue : ((char)0);
				int nullvalue = g.NullValue.b;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// On any row that divides, the dividend is at most 255 and the divisor code is at least 1,
		/// so the quotient fits in short.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				char null2 = hasnull2 ? f[1].NullValue.CharValue : ((char)0);
				short nullvalue = g.NullValue.c;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Same pattern, with the int quotient cast to sbyte: 90 over the char with code 9 stores
		/// 10.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				char null2 = hasnull2 ? f[1].NullValue.CharValue : ((char)0);
				sbyte nullvalue = g.NullValue.d;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The quotient never exceeds col1[i], so the byte cast keeps it: 200 over 'd' (code 100)
		/// stores 2.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				char null2 = hasnull2 ? f[1].NullValue.CharValue : ((char)0);
				byte nullvalue = g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The integer quotient becomes a char code: 130 over the char with code 2 stores the char
		/// with code 65.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				char null2 = hasnull2 ? f[1].NullValue.CharValue : ((char)0);
				char nullvalue = g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The integer division happens first: 7 over the char with code 2 stores 3.0.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				char null2 = hasnull2 ? f[1].NullValue.CharValue : ((char)0);
				double nullvalue = g.NullValue.DoubleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// Same truncated integer quotient, converted to float.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				char null2 = hasnull2 ? f[1].NullValue.CharValue : ((char)0);
				float nullvalue = g.NullValue.SingleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = col1[i] / col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] / col2[i];
				}
			}
		}

		/// <summary>
		/// The fraction is dropped before conversion: 7 over the char with code 2 stores 3m.
		/// </summary>
		internal override void Op(byte[] col1, char[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				char null2 = hasnull2 ? f[1].NullValue.CharValue : ((char)0);
				decimal nullvalue = g.NullValue.i;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// col2 holds doubles, so col1[i] is widened and the division is floating-point: 7 over 2.0
		/// is 3.5, and the cast to long truncates toward zero to 3. A 0.0 divisor does not throw.
		/// It gives positive infinity for a nonzero dividend and NaN for 0 over 0.0.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				// The double marker is compared with ==, so only an exactly equal col2 value
				// counts as null.
				double null2 = hasnull2 ? f[1].NullValue.DoubleValue : (double)0;
				long nullvalue = g.NullValue.a;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Floating-point quotient truncated to int: 7 over 0.5 gives 14.0, stored as 14.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				double null2 = hasnull2 ? f[1].NullValue.DoubleValue : (double)0;
				int nullvalue = g.NullValue.b;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The cast truncates toward zero: 255 over 2.0 gives 127.5, stored as 127.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				double null2 = hasnull2 ? f[1].NullValue.DoubleValue : (double)0;
				short nullvalue = g.NullValue.c;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Same pattern with an sbyte result: 1 over 4.0 is 0.25, stored as 0.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				double null2 = hasnull2 ? f[1].NullValue.DoubleValue : (double)0;
				sbyte nullvalue = g.NullValue.d;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 10 over 3.0 gives 3.333..., and the byte cast stores 3.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				double null2 = hasnull2 ? f[1].NullValue.DoubleValue : (double)0;
				byte nullvalue = g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The double quotient is truncated and used as a char code: 130 over 2.0 is 65.0, stored
		/// as the char with code 65.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				double null2 = hasnull2 ? f[1].NullValue.DoubleValue : (double)0;
				char nullvalue = g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The floating-point quotient is kept whole: 7 over 2.0 stores 3.5. A 0.0 divisor stores
		/// infinity or NaN rather than throwing.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				double null2 = hasnull2 ? f[1].NullValue.DoubleValue : (double)0;
				double nullvalue = g.NullValue.DoubleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (double)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The double quotient is narrowed to float, so 1 over 3.0 is rounded to float precision.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				double null2 = hasnull2 ? f[1].NullValue.DoubleValue : (double)0;
				float nullvalue = g.NullValue.SingleValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (float)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException when the quotient is
		/// infinity or NaN, as from a 0.0 divisor. So here a zero divisor fails, while the double
		/// version stores infinity or NaN.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				double null2 = hasnull2 ? f[1].NullValue.DoubleValue : (double)0;
				decimal nullvalue = g.NullValue.i;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// col2 holds floats, so col1[i] is converted to float and the division is
		/// single-precision: 7 over 2f is 3.5f, truncated to 3 in res. The col2 marker is read with
		/// SingleValue and compared as a float.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				float null2 = hasnull2 ? f[1].NullValue.SingleValue : (float)0;
				long nullvalue = g.NullValue.a;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (long)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 9 over 4f is 2.25f, stored as 2.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				float null2 = hasnull2 ? f[1].NullValue.SingleValue : (float)0;
				int nullvalue = g.NullValue.b;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (int)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Float quotient truncated to short: 255 over 0.5f is 510f, stored as 510.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				float null2 = hasnull2 ? f[1].NullValue.SingleValue : (float)0;
				short nullvalue = g.NullValue.c;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (short)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// Same pattern with an sbyte result: 50 over 2.5f is 20f, stored as 20.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				float null2 = hasnull2 ? f[1].NullValue.SingleValue : (float)0;
				sbyte nullvalue = g.NullValue.d;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// 5 over 0.5f is 10f, stored as 10.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				float null2 = hasnull2 ? f[1].NullValue.SingleValue : (float)0;
				byte nullvalue = g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
		}

		/// <summary>
		/// The float quotient is truncated and stored as a char code: 200 over 2.5f is 80f, giving
		/// the char with code 80.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool hasnull1 = f[0].AllowNull;
				bool hasnull2 = f[1].AllowNull;
				byte null1 = hasnull1 ? f[0].NullValue.ByteValue : (byte)0;
				float null2 = hasnull2 ? f[1].NullValue.SingleValue : (float)0;
				char nullvalue = g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if((hasnull1 && null1 == col1[i]) || (hasnull2 && null2 == col2[i]))
					{
						res[i] = nullvalue;
						continue;
					}
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
		}

		#endregion
	}
}
