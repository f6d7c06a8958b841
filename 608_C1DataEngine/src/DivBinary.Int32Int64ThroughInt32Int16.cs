using System.Reflection;


namespace C1.DataEngine
{
	// auto-generated type for div operator
	/// <exclude/>
#if REPEATED_MEMBER
	[Obfuscation(Exclude = true, ApplyToMembers = true)][SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class DivBinary : BinaryOperation
	{
        // int
        #region int

        internal override void Op(int[] col1, long[] col2, char[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				// The 0 used when the column takes no nulls is never compared, because the
				// AllowNull flag short-circuits the test first. Flags and markers are copied once
				// here, so the loop does no per-row column lookups.
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				// A computed quotient equal to this marker cannot be told apart from a null row
				// afterwards.
				char nullValue = _resultColumn.NullValue.charValue;
				// The cancel flag is tested before every row, so a cancelled run stops partway.
				// Slots from i up to count keep whatever res held before. count must not exceed
				// the length of any of the three arrays, and a zero or negative count writes
				// nothing.
				for(int i = 0; i < count && !_cancelled; i++)
				{
					// A row becomes null when either operand equals its column's marker, so a real
					// value that happens to equal the marker is also treated as missing. A zero
					// divisor is skipped only when zero is col2's marker. Any other zero divisor
					// reaches the division and throws DivideByZeroException.
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				// With nulls off there is no marker test, so a stored marker is divided like any
				// other number. A col2 marker of 0 therefore throws here instead of giving a null
				// row.
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Integer division runs before the conversion, so the fraction is lost. For example, 7 / 2
		/// gives 3, stored as 3.0, and -7 / 2 truncates toward zero to -3.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, double[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient is truncated as in the double case. Long quotients above 2^24 in magnitude
		/// may also lose low digits when converted to float.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, float[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient is already a whole long when converted, so the decimal result never holds a
		/// fractional part: 10 / 4 stores 2.
		/// </summary>
		internal override void Op(int[] col1, long[] col2, decimal[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				long col2NullValue = col2AllowNull ? _columns[1].NullValue.longValue : 0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// int / int is computed in 32 bits and only then widened, so the long result never exceeds
		/// the int range.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, long[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				long nullValue = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// int.MinValue / -1 does not fit in an int. Under the C# rules this overflow either throws
		/// an ArithmeticException or yields int.MinValue, depending on the runtime.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, int[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				int nullValue = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The int quotient is narrowed to short. In an unchecked context 40000 / 1 stores -25536,
		/// because only the low 16 bits are kept.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, short[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Narrowing to sbyte keeps the low 8 bits, so 200 / 1 stores -56 in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, sbyte[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Narrowing to byte keeps the low 8 bits in an unchecked context, so 300 / 1 stores 44 and
		/// -1 / 1 stores 255.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, byte[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		internal override void Op(int[] col1, int[] col2, char[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				char nullValue = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// int / int truncates before widening, so 1 / 3 stores 0.0, not one third.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, double[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// float holds integers exactly only up to 2^24, so a quotient of 16777217 is stored as
		/// 16777216.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, float[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The decimal result carries the truncated int quotient unchanged: 9 / 4 stores 2.
		/// </summary>
		internal override void Op(int[] col1, int[] col2, decimal[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				int col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The short divisor is promoted to int, so the division is 32-bit and then widened. The
		/// long result stays within the int range.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, long[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// A short divisor of -1 with int.MinValue as the dividend hits the same 32-bit overflow
		/// case as int / int.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, int[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 40000 / 2 = 20000 fits in a short. 80000 / 1 keeps only the low 16 bits and stores 14464
		/// in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, short[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Dividing by a short can still leave values far outside -128..127, and only the low 8
		/// bits are stored. For example, 1000 / 2 = 500 stores -12 in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, sbyte[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// 1000 / 2 = 500 is stored as 244 in a byte column in an unchecked context.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, byte[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient becomes a UTF-16 code unit by value, so 130 / 2 stores 'A'.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, char[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The fraction is dropped before the double conversion: 5 / 2 stores 2.0.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, double[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient is truncated toward zero before the float conversion, so -5 / 2 stores
		/// -2.0f.
		/// </summary>
		internal override void Op(int[] col1, short[] col2, float[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// decimal receives the truncated int quotient, so 5 / 2 stores 2.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, short[] col2, decimal[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				short col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (short)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The sbyte divisor is promoted to int, so the quotient is limited to the int range before
		/// widening to long.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, sbyte[] col2, long[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// An sbyte divisor of -1 with int.MinValue as the dividend is the one input whose quotient
		/// does not fit in int. It hits the same overflow rule as int / int.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, sbyte[] col2, int[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// An sbyte divisor can still leave a quotient beyond the short range. For example, 100000
		/// / 1 keeps the low 16 bits and stores -31072 in an unchecked context.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, sbyte[] col2, short[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// In an unchecked context 255 / 1 stores -1 in the sbyte column.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// A negative divisor gives a negative quotient, which wraps in a byte: 10 / -2 = -5 stores
		/// 251.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, sbyte[] col2, byte[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, sbyte[] col2, char[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// -7 / 2 truncates toward zero to -3 and is stored as -3.0.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, sbyte[] col2, double[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// Truncation happens before the float conversion, so 9 / 2 stores 4.0f.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, sbyte[] col2, float[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The decimal result is always a whole number, for example 7 / -2 stores -3.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				sbyte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// A byte divisor is never negative, so the sign of the quotient always follows col1.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, byte[] col2, long[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// A non-zero byte divisor is at least 1, so the quotient's magnitude never exceeds col1's
		/// and the int result always fits.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, byte[] col2, int[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// 70000 / 2 = 35000 exceeds the short range and stores -30536 in an unchecked context.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, byte[] col2, short[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, byte[] col2, sbyte[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// Only quotients in 0..255 are stored unchanged. In an unchecked context -10 / 2 = -5
		/// stores 251.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, byte[] col2, byte[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (byte)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// A quotient is stored as the code unit with that value, so 194 / 2 stores 'a'.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, byte[] col2, char[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (char)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The byte divisor is promoted to int and the fraction is dropped before conversion: 3 / 2
		/// stores 1.0.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, byte[] col2, double[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (double)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// Like the double case, 3 / 2 stores 1.0f.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, byte[] col2, float[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (float)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// The decimal result is the truncated quotient, so 255 / 10 stores 25.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, byte[] col2, decimal[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (byte)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (decimal)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// A char divisor divides by its code value widened to int, so 100 / 'A' is 100 / 65 = 1. A
		/// '\0' divisor throws unless it is col2's marker and nulls are on.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, char[] col2, long[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)'\0';
				long nullValue = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (long)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}
#endif

		/// <summary>
		/// A char divisor is never negative, so the quotient's sign follows col1 and the int result
		/// always fits.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, char[] col2, int[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)'\0';
				int nullValue = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (int)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, char[] col2, short[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)'\0';
				short nullValue = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (short)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(int[] col1, char[] col2, sbyte[] res, int count)
		{
			//processing
			if(_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				int col1NullValue = col1AllowNull ? _columns[0].NullValue.intValue : 0;
				char col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : (char)'\0';
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count && !_cancelled; i++)
				{
					if((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
						res[i] = nullValue;
					else
						res[i] = (sbyte)(col1[i] / col2[i]); //general case
				}
			}
			else
			{
				for(int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}
#endif
		#endregion
	}
}
