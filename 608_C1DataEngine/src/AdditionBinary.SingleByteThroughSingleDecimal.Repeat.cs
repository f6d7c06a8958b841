/*
 * Adds a float column to a second column of byte, char, double, float or decimal values, row by
 * row, and stores each sum in a result array whose element type is set by the overload. Every
 * overload follows one pattern. When the operation allows nulls, it reads the null sentinels of
 * both inputs and of the result column once. Then, for each row, it writes the result sentinel if
 * either input equals its sentinel, and otherwise writes the cast sum. The loops stop early once
 * the shared _cancelled flag is set. The sentinels come from _columns[0], _columns[1] and
 * _resultColumn, so col1 must hold the data of _columns[0] and col2 the data of _columns[1].
 */
namespace C1.DataEngine
{
    using System.Reflection;

    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class AdditionBinary : BinaryOperation
    {
        #region ** operator
		 /// <summary>
		 /// Float plus byte into int. The byte is promoted to float, the sum is formed in float,
		 /// and the cast to int truncates toward zero: 2.9f + 3 gives 5.9f and stores 5. Rows 0
		 /// through count-1 are written, so col1, col2 and res must each hold at least count
		 /// elements, or indexing throws. A count of zero or less writes nothing.
		 /// </summary>
		 internal override void Op(float[] col1, byte[] col2, int[] res, int count) 
        {
			// Null handling is decided once per call rather than per row. When it is off, sentinel
			// values are added like ordinary numbers.
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				byte nullValueBC;
				int nullValueRC;

				// A column that does not allow nulls has its sentinel comparison skipped entirely,
				// so its data may hold any value.
				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				// The default values are only placeholders. The hasnull flags short-circuit the
				// comparisons below, so a zero in a non-nullable column is never taken for null.
				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.byteValue : default(byte);
				// The result sentinel is read even when neither input allows nulls. In that case
				// it is never written.
				nullValueRC = this._resultColumn.NullValue.intValue;

				
				// _cancelled is checked again before every row. Setting it part way through leaves
				// res[i] and all later slots as they were before the call.
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					// If either operand matches its sentinel, the whole row becomes null. The test
					// is exact equality: with a float sentinel of -1f, only an exact -1f counts,
					// not -0.9999999f.
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						// Reached only for non-null rows, so a sentinel never takes part in the
						// arithmetic on this path.
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				// Without null handling, every row is computed with the same expression as the
				// non-null branch above.
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus byte into short. Same flow as the int overload, with the float sum truncated
		 /// toward zero into short: 100.6f + 200 gives 300.6f and stores 300.
		 /// </summary>
		 internal override void Op(float[] col1, byte[] col2, short[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				byte nullValueBC;
				short nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.byteValue : default(byte);
				// Reads the short-typed field of the result column's null value, matching the
				// element type of res.
				nullValueRC = this._resultColumn.NullValue.shortValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus byte into sbyte. Truncation is toward zero, not downward: -3.5f + 1 gives
		 /// -2.5f and stores -2. A negative sum can only come from col1, since the byte operand is
		 /// always 0 to 255.
		 /// </summary>
		 internal override void Op(float[] col1, byte[] col2, sbyte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				byte nullValueBC;
				sbyte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.byteValue : default(byte);
				nullValueRC = this._resultColumn.NullValue.sbyteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus byte into byte. Fractions are dropped, so 0.75f + 4 gives 4.75f and stores
		 /// 4. The sentinel compared against col2 and the one written to res are both byteValue
		 /// fields, but they come from different columns.
		 /// </summary>
		 internal override void Op(float[] col1, byte[] col2, byte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				byte nullValueBC;
				byte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.byteValue : default(byte);
				nullValueRC = this._resultColumn.NullValue.byteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus byte into char. The truncated sum becomes a UTF-16 code unit: 64.8f + 1
		 /// gives 65.8f and stores 'A' (65).
		 /// </summary>
		 internal override void Op(float[] col1, byte[] col2, char[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				byte nullValueBC;
				char nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.byteValue : default(byte);
				nullValueRC = this._resultColumn.NullValue.charValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus byte into double. The addition happens in float and only the finished sum is
		 /// widened, so float rounding is already in the result: 16777216f + 1 stays 16777216f and
		 /// stores 16777216.0, not 16777217.0.
		 /// </summary>
		 internal override void Op(float[] col1, byte[] col2, double[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				byte nullValueBC;
				double nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.byteValue : default(byte);
				nullValueRC = this._resultColumn.NullValue.doubleValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus byte into float. The cast leaves the float sum unchanged. Large magnitudes
		 /// absorb small bytes: 16777216f + 1 stays 16777216f.
		 /// </summary>
		 internal override void Op(float[] col1, byte[] col2, float[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				byte nullValueBC;
				float nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.byteValue : default(byte);
				nullValueRC = this._resultColumn.NullValue.floatValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus byte into decimal. The float sum is converted to decimal after the addition,
		 /// so its binary rounding carries over. A NaN or infinite col1 value on a non-null row
		 /// makes the conversion throw OverflowException, which ends the call with earlier rows
		 /// already written.
		 /// </summary>
		 internal override void Op(float[] col1, byte[] col2, decimal[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				byte nullValueBC;
				decimal nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.byteValue : default(byte);
				nullValueRC = this._resultColumn.NullValue.decimalValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						// A row whose col1 holds the sentinel never reaches this conversion, so a
						// NaN sentinel on a nullable column does not throw here.
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus char into long. The char contributes its numeric code unit, promoted to
		 /// float: 0.5f + 'A' is 0.5f + 65 = 65.5f, stored as 65.
		 /// </summary>
		 internal override void Op(float[] col1, char[] col2, long[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				char nullValueBC;
				long nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				// The char sentinel is compared by code unit, before the value is promoted to
				// float for the addition.
				nullValueBC = hasnull2 ? this._columns[1].NullValue.charValue : default(char);
				nullValueRC = this._resultColumn.NullValue.longValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus char into int, with the same flow and an int result: 10.25f + '0' (48) gives
		 /// 58.25f and stores 58.
		 /// </summary>
		 internal override void Op(float[] col1, char[] col2, int[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				char nullValueBC;
				int nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.charValue : default(char);
				nullValueRC = this._resultColumn.NullValue.intValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus char into short. In-range sums are truncated toward zero: -70.5f + 'A' (65)
		 /// gives -5.5f and stores -5.
		 /// </summary>
		 internal override void Op(float[] col1, char[] col2, short[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				char nullValueBC;
				short nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.charValue : default(char);
				nullValueRC = this._resultColumn.NullValue.shortValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus char into sbyte. Because a char is never negative, a small result needs a
		 /// negative col1: -60f + 'A' (65) gives 5f and stores 5.
		 /// </summary>
		 internal override void Op(float[] col1, char[] col2, sbyte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				char nullValueBC;
				sbyte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.charValue : default(char);
				nullValueRC = this._resultColumn.NullValue.sbyteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus char into byte. For example, 1.9f + ' ' (32) gives 33.9f and stores 33.
		 /// </summary>
		 internal override void Op(float[] col1, char[] col2, byte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				char nullValueBC;
				byte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.charValue : default(char);
				nullValueRC = this._resultColumn.NullValue.byteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus char into char, which shifts a code unit by the float amount: 1f + 'A' gives
		 /// 66f and stores 'B'. Fractional shifts are dropped, so 0.9f + 'A' still stores 'A'.
		 /// </summary>
		 internal override void Op(float[] col1, char[] col2, char[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				char nullValueBC;
				char nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.charValue : default(char);
				nullValueRC = this._resultColumn.NullValue.charValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus char into double. The sum is formed in float before widening, so the double
		 /// holds the float-rounded value: 0.1f + 'A' gives roughly 65.0999985 rather than 65.1.
		 /// </summary>
		 internal override void Op(float[] col1, char[] col2, double[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				char nullValueBC;
				double nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.charValue : default(char);
				nullValueRC = this._resultColumn.NullValue.doubleValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus char into float. The cast does not change the float sum, and null rows take
		 /// the result column's floatValue.
		 /// </summary>
		 internal override void Op(float[] col1, char[] col2, float[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				char nullValueBC;
				float nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.charValue : default(char);
				nullValueRC = this._resultColumn.NullValue.floatValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus char into decimal. The float sum is converted after the addition: 0.5f + 'A'
		 /// gives 65.5m exactly. A NaN or infinite col1 on a non-null row throws OverflowException.
		 /// </summary>
		 internal override void Op(float[] col1, char[] col2, decimal[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				char nullValueBC;
				decimal nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.charValue : default(char);
				nullValueRC = this._resultColumn.NullValue.decimalValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus double into long. Unlike the byte and char overloads, col1 is widened to
		 /// double and the addition is done in double: 0.5f + 2.75 gives 3.25 and stores 3.
		 /// </summary>
		 internal override void Op(float[] col1, double[] col2, long[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				double nullValueBC;
				long nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				// The col2 sentinel is a double and is compared with col2 in double precision,
				// while the col1 sentinel stays a float.
				nullValueBC = hasnull2 ? this._columns[1].NullValue.doubleValue : default(double);
				nullValueRC = this._resultColumn.NullValue.longValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus double into int, summed in double and then truncated toward zero: -1.5f +
		 /// 0.25 gives -1.25 and stores -1.
		 /// </summary>
		 internal override void Op(float[] col1, double[] col2, int[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				double nullValueBC;
				int nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.doubleValue : default(double);
				nullValueRC = this._resultColumn.NullValue.intValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus double into short. For example, 1000.5f + 23.9 gives 1024.4 in double and
		 /// stores 1024.
		 /// </summary>
		 internal override void Op(float[] col1, double[] col2, short[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				double nullValueBC;
				short nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.doubleValue : default(double);
				nullValueRC = this._resultColumn.NullValue.shortValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus double into sbyte. For example, 100f + 27.99 gives 127.99 and stores 127,
		 /// the largest sbyte.
		 /// </summary>
		 internal override void Op(float[] col1, double[] col2, sbyte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				double nullValueBC;
				sbyte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.doubleValue : default(double);
				nullValueRC = this._resultColumn.NullValue.sbyteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus double into byte. For example, 200f + 55.5 gives 255.5 and stores 255, the
		 /// largest byte.
		 /// </summary>
		 internal override void Op(float[] col1, double[] col2, byte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				double nullValueBC;
				byte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.doubleValue : default(double);
				nullValueRC = this._resultColumn.NullValue.byteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus double into char. For example, 90f + 7.0 gives 97.0 and stores 'a'.
		 /// </summary>
		 internal override void Op(float[] col1, double[] col2, char[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				double nullValueBC;
				char nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.doubleValue : default(double);
				nullValueRC = this._resultColumn.NullValue.charValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus double into double. Because the sum is formed in double, 16777216f + 1.0
		 /// keeps 16777217.0, where the byte and float overloads lose the 1.
		 /// </summary>
		 internal override void Op(float[] col1, double[] col2, double[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				double nullValueBC;
				double nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.doubleValue : default(double);
				nullValueRC = this._resultColumn.NullValue.doubleValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						// The cast changes nothing here, because the sum is already a double.
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus double into float. The double sum is rounded back to float at the cast:
		 /// 16777216f + 1.0 is 16777217.0 in double but stores 16777216f.
		 /// </summary>
		 internal override void Op(float[] col1, double[] col2, float[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				double nullValueBC;
				float nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.doubleValue : default(double);
				nullValueRC = this._resultColumn.NullValue.floatValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus double into decimal. The double sum is converted to decimal. NaN, infinity
		 /// or a magnitude beyond decimal's range on a non-null row throws OverflowException and
		 /// stops the call with earlier rows written.
		 /// </summary>
		 internal override void Op(float[] col1, double[] col2, decimal[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				double nullValueBC;
				decimal nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.doubleValue : default(double);
				nullValueRC = this._resultColumn.NullValue.decimalValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus float into long. Both operands stay float, so the sum is rounded to float
		 /// before truncation: 16777216f + 1f stays 16777216f and stores 16777216, not 16777217.
		 /// </summary>
		 internal override void Op(float[] col1, float[] col2, long[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				float nullValueBC;
				long nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				// Both sentinels are float fields but come from different columns, so each side
				// may use its own null marker.
				nullValueBC = hasnull2 ? this._columns[1].NullValue.floatValue : default(float);
				nullValueRC = this._resultColumn.NullValue.longValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus float into int. 2.5f + 2.5f gives 5f and stores 5, while 2.4f + 2.5f gives
		 /// about 4.9f and stores 4.
		 /// </summary>
		 internal override void Op(float[] col1, float[] col2, int[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				float nullValueBC;
				int nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.floatValue : default(float);
				nullValueRC = this._resultColumn.NullValue.intValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus float into short. -0.5f + -0.4f gives -0.9f and stores 0, because truncation
		 /// goes toward zero.
		 /// </summary>
		 internal override void Op(float[] col1, float[] col2, short[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				float nullValueBC;
				short nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.floatValue : default(float);
				nullValueRC = this._resultColumn.NullValue.shortValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus float into sbyte. -100.25f + -28f gives -128.25f and stores -128, the
		 /// smallest sbyte.
		 /// </summary>
		 internal override void Op(float[] col1, float[] col2, sbyte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				float nullValueBC;
				sbyte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.floatValue : default(float);
				nullValueRC = this._resultColumn.NullValue.sbyteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus float into byte. For example, 0.6f + 0.6f gives 1.2f and stores 1.
		 /// </summary>
		 internal override void Op(float[] col1, float[] col2, byte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				float nullValueBC;
				byte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.floatValue : default(float);
				nullValueRC = this._resultColumn.NullValue.byteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus float into char. For example, 32.5f + 32.5f gives 65f and stores 'A'.
		 /// </summary>
		 internal override void Op(float[] col1, float[] col2, char[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				float nullValueBC;
				char nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.floatValue : default(float);
				nullValueRC = this._resultColumn.NullValue.charValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus float into double. The sum is rounded in float first, so 0.1f + 0.2f widens
		 /// to about 0.3000000119 rather than a double-precision sum.
		 /// </summary>
		 internal override void Op(float[] col1, float[] col2, double[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				float nullValueBC;
				double nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.floatValue : default(float);
				nullValueRC = this._resultColumn.NullValue.doubleValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus float into float. The cast changes nothing, so the result equals plain float
		 /// addition, including infinity when the sum exceeds float range.
		 /// </summary>
		 internal override void Op(float[] col1, float[] col2, float[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				float nullValueBC;
				float nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.floatValue : default(float);
				nullValueRC = this._resultColumn.NullValue.floatValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus float into decimal. The float sum is converted after the addition: 1.5f +
		 /// 2.25f gives 3.75m. A NaN or infinite sum on a non-null row throws OverflowException.
		 /// </summary>
		 internal override void Op(float[] col1, float[] col2, decimal[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				float nullValueBC;
				decimal nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.floatValue : default(float);
				nullValueRC = this._resultColumn.NullValue.decimalValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}
		 /// <summary>
		 /// Float plus decimal into long. The decimal is narrowed to float before the addition, so
		 /// digits beyond float precision are lost: 0f + 123456789m becomes 123456792f and stores
		 /// 123456792.
		 /// </summary>
		 internal override void Op(float[] col1, decimal[] col2, long[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				decimal nullValueBC;
				long nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				// The decimal sentinel is compared with col2 in decimal, before any conversion, so
				// null detection on this side is exact even where the float conversion would
				// round.
				nullValueBC = hasnull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				nullValueRC = this._resultColumn.NullValue.longValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						// The (float) cast rounds the decimal to the nearest float, so two
						// different decimals can produce the same sum.
						res[i] = (long)(col1[i] + (float)(col2[i]));
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (long)(col1[i] + (float)(col2[i]));
				}
			}
		}
		 /// <summary>
		 /// Float plus decimal into int. 1.5f + 2.75m converts 2.75m to 2.75f, sums to 4.25f and
		 /// stores 4.
		 /// </summary>
		 internal override void Op(float[] col1, decimal[] col2, int[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				decimal nullValueBC;
				int nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				nullValueRC = this._resultColumn.NullValue.intValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (int)(col1[i] + (float)(col2[i]));
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (int)(col1[i] + (float)(col2[i]));
				}
			}
		}
		 /// <summary>
		 /// Float plus decimal into short. For example, 0.5f + -10.9m gives -10.4f and stores -10.
		 /// </summary>
		 internal override void Op(float[] col1, decimal[] col2, short[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				decimal nullValueBC;
				short nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				nullValueRC = this._resultColumn.NullValue.shortValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (short)(col1[i] + (float)(col2[i]));
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (short)(col1[i] + (float)(col2[i]));
				}
			}
		}
		 /// <summary>
		 /// Float plus decimal into sbyte. For example, 0.25f + 12.5m gives 12.75f and stores 12.
		 /// </summary>
		 internal override void Op(float[] col1, decimal[] col2, sbyte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				decimal nullValueBC;
				sbyte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				nullValueRC = this._resultColumn.NullValue.sbyteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + (float)(col2[i]));
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] + (float)(col2[i]));
				}
			}
		}
		 /// <summary>
		 /// Float plus decimal into byte. For example, 3f + 0.99m gives about 3.99f and stores 3.
		 /// </summary>
		 internal override void Op(float[] col1, decimal[] col2, byte[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				decimal nullValueBC;
				byte nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				nullValueRC = this._resultColumn.NullValue.byteValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (byte)(col1[i] + (float)(col2[i]));
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (byte)(col1[i] + (float)(col2[i]));
				}
			}
		}
		 /// <summary>
		 /// Float plus decimal into char. For example, 0f + 97.4m gives about 97.4f and stores 'a'.
		 /// </summary>
		 internal override void Op(float[] col1, decimal[] col2, char[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				decimal nullValueBC;
				char nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				nullValueRC = this._resultColumn.NullValue.charValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (char)(col1[i] + (float)(col2[i]));
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (char)(col1[i] + (float)(col2[i]));
				}
			}
		}
		 /// <summary>
		 /// Float plus decimal into double. Both the narrowed decimal and the sum are float before
		 /// widening, so 0f + 0.1m stores about 0.100000001, not 0.1.
		 /// </summary>
		 internal override void Op(float[] col1, decimal[] col2, double[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				decimal nullValueBC;
				double nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				nullValueRC = this._resultColumn.NullValue.doubleValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (double)(col1[i] + (float)(col2[i]));
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					res[i] = (double)(col1[i] + (float)(col2[i]));
				}
			}
		}
		 /// <summary>
		 /// Float plus decimal into float. The final cast changes nothing, so precision is limited
		 /// by the decimal-to-float conversion: 0f + 123456789m stores 123456792f.
		 /// </summary>
		 internal override void Op(float[] col1, decimal[] col2, float[] res, int count) 
        {
			if(this._allowNull) 
			{
				bool hasnull1, hasnull2;
				float nullValueAC;
				decimal nullValueBC;
				float nullValueRC;

				hasnull1 = this._columns[0].AllowNull;
				hasnull2 = this._columns[1].AllowNull;

				nullValueAC = hasnull1 ? this._columns[0].NullValue.floatValue : default(float);
				nullValueBC = hasnull2 ? this._columns[1].NullValue.decimalValue : default(decimal);
				nullValueRC = this._resultColumn.NullValue.floatValue;

				
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					if((hasnull1 && nullValueAC == col1[i])
						|| (hasnull2 && nullValueBC == col2[i]))
					{
						// Null rows receive the result column's float sentinel unchanged, with no
						// addition performed.
						res[i] = nullValueRC;
					}
					else
					{
						res[i] = (float)(col1[i] + (float)(col2[i]));
					}
				}
			}
			else
			{
				for(int i = 0; i < count && !this._cancelled; i++)
				{
					// With null handling off, a decimal sentinel in col2 is narrowed and added
					// like any other value.
					res[i] = (float)(col1[i] + (float)(col2[i]));
				}
			}
		}
		#endregion
    }
}
