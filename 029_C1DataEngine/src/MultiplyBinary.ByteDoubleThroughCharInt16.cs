/*
 * Multiplies two columns of values row by row into a result column, with one Op override of
 * BinaryOperation for each mix of operand and result array types: a byte left side with a double,
 * float or decimal right side, and a char left side with a long, int or short right side. Each
 * override writes the product of col1[i] and col2[i] into res[i] for i from 0 to count - 1,
 * converting the product to the result type and narrowing with a cast where the types require it.
 * When the inherited _allowNull flag is set, a row whose operand equals its column's NullValue
 * sentinel gets the result column's sentinel instead of a product. The sentinels come from
 * _columns[0], _columns[1] and _resultColumn. The overloads keep no state between calls, so they
 * can be called in any order.
 */
using ObfAttr_Keywords = System.Reflection.ObfuscationAttribute;


namespace C1.DataEngine
{[ObfAttr_Keywords(Exclude = true, ApplyToMembers = true)]    [SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Fills res with byte times double products for the first count rows; every overload below
		/// follows the same two-path shape. The arrays must hold at least count elements, or the
		/// loop throws IndexOutOfRangeException partway, leaving earlier rows written. When count
		/// is zero or negative, nothing is written.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			// The null-aware path runs only when the inherited _allowNull flag is set; it ends
			// with return, so the plain loop below runs only when the flag is clear.
			if(_allowNull)
			{
				// The per-column AllowNull flags are read once before the loop rather than on
				// every row.
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				// When a column does not allow nulls, its sentinel is set to zero only to give the
				// local a value. The AllowNull flag in the row test keeps a real zero in that
				// column from being treated as null.
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				double rightNull = rightAllowNull ? _columns[1].NullValue.doubleValue : (double)0;
				// The result sentinel is fetched once from the result column's NullValue, in the
				// field matching the result array's type.
				double resultNull = _resultColumn.NullValue.doubleValue;
				// The row test parses as (leftAllowNull && left matches) || (rightAllowNull &&
				// right matches), because && binds tighter than ||. One null operand is enough to
				// make the whole row null.
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						// A null row is never multiplied, so the other operand's value has no
						// effect. For example, a left sentinel of 0 with a right value of 7.5
						// still gives resultNull.
						res[i] = resultNull;
					}
					else
					{res[i] = (double)(col1[i] * col2[i]);}}return;
			}
			// Without null handling, every row is multiplied, including rows whose values happen
			// to equal a column's sentinel.
			for(int i = 0; i < count; i++)
			{
				// The byte is promoted to double before multiplying, so the product keeps its
				// fraction: 200 * 1.5 gives 300.0.
				res[i] = (double)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Same double product as above, then narrowed to float, so the result carries float's
		/// roughly 7 significant digits.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				double rightNull = rightAllowNull ? _columns[1].NullValue.doubleValue : (double)0;
				float resultNull = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (float)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// The product is formed in double and then rounded once to the nearest float: 3 *
				// 0.1 gives about 0.30000000000000004 in double, which becomes 0.3f.
				res[i] = (float)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// The double product is converted to decimal with an explicit cast. That conversion throws
		/// OverflowException when the product is NaN, infinite or beyond decimal's range, which
		/// stops the batch at that row.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				double rightNull = rightAllowNull ? _columns[1].NullValue.doubleValue : (double)0;
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (decimal)(double)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 4 * 2.5 gives 10.0 in double and then 10m.
				res[i] = (decimal)(double)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// The byte is promoted to float and the float product is cast to long, which drops any
		/// fraction toward zero.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				float rightNull = rightAllowNull ? _columns[1].NullValue.floatValue : (float)0;
				long resultNull = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (long)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 3 * 2.5f gives 7.5f and stores 7, and 3 * -2.5f gives -7.5f and
				// stores -7.
				res[i] = (long)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Float product cast to int, with the fraction dropped toward zero as in the long overload
		/// above.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				float rightNull = rightAllowNull ? _columns[1].NullValue.floatValue : (float)0;
				int resultNull = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (int)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 10 * 0.75f gives 7.5f and stores 7.
				res[i] = (int)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Float product cast to short, with the fraction dropped toward zero for products within
		/// short's range.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				float rightNull = rightAllowNull ? _columns[1].NullValue.floatValue : (float)0;
				short resultNull = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (short)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 100 * 1.25f gives 125f and stores 125.
				res[i] = (short)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Float product cast to sbyte, with the fraction dropped toward zero for products within
		/// -128..127.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				float rightNull = rightAllowNull ? _columns[1].NullValue.floatValue : (float)0;
				sbyte resultNull = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (sbyte)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 5 * -3.5f gives -17.5f and stores -17.
				res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Float product cast to byte, with the fraction dropped toward zero for products within
		/// 0..255.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				float rightNull = rightAllowNull ? _columns[1].NullValue.floatValue : (float)0;
				byte resultNull = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (byte)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 9 * 1.5f gives 13.5f and stores 13.
				res[i] = (byte)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// The float product is first cast to ushort and then to char, so the stored code unit is
		/// the product with its fraction dropped.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				float rightNull = rightAllowNull ? _columns[1].NullValue.floatValue : (float)0;
				char resultNull = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (char)(ushort)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 10 * 6.5f gives 65f, then ushort 65, then the char with code 65.
				res[i] = (char)(ushort)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// The product is computed in float and only then widened to double, so it keeps float
		/// rounding rather than double precision.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				float rightNull = rightAllowNull ? _columns[1].NullValue.floatValue : (float)0;
				double resultNull = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 3 * 0.1f is rounded in float to about 0.30000001, and widening
				// keeps that value rather than giving the double 0.3.
				res[i] = col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// The byte is promoted to float and the product is already a float, so the cast changes
		/// nothing.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				float rightNull = rightAllowNull ? _columns[1].NullValue.floatValue : (float)0;
				float resultNull = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (float)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				res[i] = (float)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// The float product is converted to decimal with an explicit cast. That throws
		/// OverflowException for NaN, infinity or a value beyond decimal's range.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				float rightNull = rightAllowNull ? _columns[1].NullValue.floatValue : (float)0;
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (decimal)(float)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 4 * 0.25f gives 1f and stores 1m.
				res[i] = (decimal)(float)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// In this overload and those down to the float result, the decimal operand is converted to
		/// byte before multiplying. That conversion drops the fraction toward zero and throws
		/// OverflowException when the truncated value lies outside 0..255, whatever the checked
		/// setting. The two bytes are then multiplied as int, so the product ranges from 0 to
		/// 65025.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				// Decimal equality compares values, not scale, so a sentinel of 1.0m also matches
				// a row holding 1m.
				decimal rightNull = rightAllowNull ? _columns[1].NullValue.decimalValue : new decimal(0);
				long resultNull = _resultColumn.NullValue.longValue;
				// The sentinel test runs before the byte conversion. A row whose decimal equals
				// its sentinel is never converted, so a sentinel outside 0..255 does not throw.
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * (byte)col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 3 * 2.9m converts 2.9m to 2 and stores 6, while a right value of
				// 256m throws OverflowException.
				res[i] = col1[i] * (byte)col2[i];
			}
		}
		
		/// <summary>
		/// Byte times truncated decimal as int; the maximum product 65025 fits int, so no wrap
		/// occurs.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				decimal rightNull = rightAllowNull ? _columns[1].NullValue.decimalValue : new decimal(0);
				int resultNull = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * (byte)col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 12 * 10.5m converts 10.5m to 10 and stores 120.
				res[i] = col1[i] * (byte)col2[i];
			}
		}
		
		/// <summary>
		/// The int product of the two bytes is cast to short and wraps above 32767 in the default
		/// unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				decimal rightNull = rightAllowNull ? _columns[1].NullValue.decimalValue : new decimal(0);
				short resultNull = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (short)(col1[i] * (byte)col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 200 * 200m gives 40000, which wraps to 40000 - 65536 = -25536.
				res[i] = (short)(col1[i] * (byte)col2[i]);
			}
		}
		
		/// <summary>
		/// The int product keeps only its low 8 bits as a signed value in the default unchecked
		/// context.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				decimal rightNull = rightAllowNull ? _columns[1].NullValue.decimalValue : new decimal(0);
				sbyte resultNull = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (sbyte)(col1[i] * (byte)col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 10 * 20m gives 200, which is stored as 200 - 256 = -56.
				res[i] = (sbyte)(col1[i] * (byte)col2[i]);
			}
		}
		
		/// <summary>
		/// The int product keeps only its low 8 bits in the default unchecked context.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				decimal rightNull = rightAllowNull ? _columns[1].NullValue.decimalValue : new decimal(0);
				byte resultNull = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (byte)(col1[i] * (byte)col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 20 * 20m gives 400, which is stored as 400 - 256 = 144.
				res[i] = (byte)(col1[i] * (byte)col2[i]);
			}
		}
		
		/// <summary>
		/// The int product is cast to char. Since a product of two bytes is at most 65025, it
		/// always fits the char range 0..65535 without wrapping.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				decimal rightNull = rightAllowNull ? _columns[1].NullValue.decimalValue : new decimal(0);
				char resultNull = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (char)(col1[i] * (byte)col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 255 * 255m gives 65025, which is stored unchanged as a code unit.
				res[i] = (char)(col1[i] * (byte)col2[i]);
			}
		}
		
		/// <summary>
		/// The int product widens to double exactly, because it never exceeds 65025.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				decimal rightNull = rightAllowNull ? _columns[1].NullValue.decimalValue : new decimal(0);
				double resultNull = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * (byte)col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 7 * 3.99m converts 3.99m to 3 and stores 21.0.
				res[i] = col1[i] * (byte)col2[i];
			}
		}
		
		/// <summary>
		/// The int product converts to float exactly, since 65025 is well below 2^24, where float
		/// stops representing every integer.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				decimal rightNull = rightAllowNull ? _columns[1].NullValue.decimalValue : new decimal(0);
				float resultNull = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * (byte)col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				res[i] = col1[i] * (byte)col2[i];
			}
		}
		
		/// <summary>
		/// The byte is widened to decimal and the product stays in decimal. Decimal multiplication
		/// throws OverflowException if the product exceeds decimal's range, which can happen when
		/// col2 holds values near decimal.MaxValue.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				byte leftNull = leftAllowNull ? _columns[0].NullValue.byteValue : (byte)0;
				decimal rightNull = rightAllowNull ? _columns[1].NullValue.decimalValue : new decimal(0);
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (decimal)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// The byte operand is widened to decimal, so the decimal operand keeps its
				// fraction. For example, 3 * 2.5m gives 7.5.
				res[i] = (decimal)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// The char is promoted to long as its code unit 0..65535, and the product is computed in
		/// long.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : (long)0;
				long resultNull = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, the char with code 65 times 3 stores 195. A product beyond long's
				// range wraps in the default unchecked context.
				res[i] = col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// The char goes through ulong to long, which keeps its value 0..65535. The long product is
		/// then cast to int, keeping its low 32 bits in the default unchecked context.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : (long)0;
				int resultNull = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (int)((long)(ulong)col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 2 * 3000000000 gives 6000000000, whose low 32 bits are 6000000000 -
				// 4294967296 = 1705032704.
				res[i] = (int)((long)(ulong)col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Long product cast to short, keeping the low 16 bits in the default unchecked context.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : (long)0;
				short resultNull = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (short)((long)(ulong)col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 1000 * 40 gives 40000, which wraps to -25536.
				res[i] = (short)((long)(ulong)col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Long product cast to sbyte, keeping the low 8 bits as a signed value.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : (long)0;
				sbyte resultNull = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (sbyte)((long)(ulong)col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 2 * 100 gives 200, stored as -56.
				res[i] = (sbyte)((long)(ulong)col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Long product cast to byte, keeping the low 8 bits.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : (long)0;
				byte resultNull = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (byte)((long)(ulong)col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 2 * 200 gives 400, stored as 144.
				res[i] = (byte)((long)(ulong)col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Long product cast to char, keeping the low 16 bits as an unsigned code unit.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : (long)0;
				char resultNull = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (char)((long)(ulong)col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 2 * 40000 gives 80000, stored as code unit 80000 - 65536 = 14464.
				res[i] = (char)((long)(ulong)col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// The long product converts implicitly to double; it is exact while its magnitude stays
		/// within 2^53.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : (long)0;
				double resultNull = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (long)(ulong)col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 65535 * 1000 gives 65535000, which double holds exactly.
				res[i] = (long)(ulong)col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// The long product converts implicitly to float, which is exact only up to 2^24 = 16777216
		/// in magnitude.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : (long)0;
				float resultNull = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (long)(ulong)col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 1 * 16777217 gives 16777217, which rounds to 16777216f.
				res[i] = (long)(ulong)col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// The long product converts to decimal exactly, because decimal covers the full long
		/// range.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				long rightNull = rightAllowNull ? _columns[1].NullValue.longValue : (long)0;
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (decimal)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 65535 * -2 stores -131070m.
				res[i] = (decimal)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// The char is promoted to int and the product is computed in int, so it carries int's
		/// range. Only the finished int is widened to long.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : (int)0;
				long resultNull = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 65535 * 40000 gives 2621400000, which exceeds int.MaxValue and
				// wraps to -1673567296 in the default unchecked context before widening.
				res[i] = col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// The char is promoted to int and the int product is stored as it is.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : (int)0;
				int resultNull = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 100 * -7 stores -700. A product beyond int's range wraps in the
				// default unchecked context.
				res[i] = col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// Int product cast to short, keeping the low 16 bits.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : (int)0;
				short resultNull = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (short)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 200 * 200 gives 40000, stored as -25536.
				res[i] = (short)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Int product cast to sbyte, keeping the low 8 bits as a signed value.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : (int)0;
				sbyte resultNull = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (sbyte)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 3 * 50 gives 150, stored as 150 - 256 = -106.
				res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Int product cast to byte, keeping the low 8 bits.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : (int)0;
				byte resultNull = _resultColumn.NullValue.byteValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (byte)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 3 * 100 gives 300, stored as 300 - 256 = 44.
				res[i] = (byte)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Int product cast to char, keeping the low 16 bits, so negative products become high code
		/// units.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : (int)0;
				char resultNull = _resultColumn.NullValue.charValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (char)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 1 * -1 gives -1, stored as code unit 65535.
				res[i] = (char)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// The int product widens to double exactly.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : (int)0;
				double resultNull = _resultColumn.NullValue.doubleValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 1000 * -3 stores -3000.0.
				res[i] = col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// The int product converts to float, which rounds any magnitude above 2^24.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : (int)0;
				float resultNull = _resultColumn.NullValue.floatValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 4096 * 4097 gives 16781312, which float holds exactly because it is
				// even. An odd product above 2^24 would be rounded.
				res[i] = col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// The int product converts to decimal exactly.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				int rightNull = rightAllowNull ? _columns[1].NullValue.intValue : (int)0;
				decimal resultNull = _resultColumn.NullValue.decimalValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (decimal)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 65535 * 2 stores 131070m.
				res[i] = (decimal)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Both operands are promoted to int. Even 65535 * -32768 = -2147450880 fits int, so the
		/// product never wraps before widening to long.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				long resultNull = _resultColumn.NullValue.longValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, the char with code 65 times -2 stores -130.
				res[i] = col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// Char times short as int; the product range shown above means the stored int is always
		/// exact.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				int resultNull = _resultColumn.NullValue.intValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = col1[i] * col2[i];}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 65535 * 32767 gives 2147385345, just below int.MaxValue.
				res[i] = col1[i] * col2[i];
			}
		}
		
		/// <summary>
		/// Int product cast to short, keeping the low 16 bits in the default unchecked context.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				short resultNull = _resultColumn.NullValue.shortValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (short)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 300 * 200 gives 60000, stored as 60000 - 65536 = -5536.
				res[i] = (short)(col1[i] * col2[i]);
			}
		}
		
		/// <summary>
		/// Int product cast to sbyte, keeping the low 8 bits as a signed value.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool leftAllowNull = _columns[0].AllowNull, rightAllowNull = _columns[1].AllowNull;
				char leftNull = leftAllowNull ? _columns[0].NullValue.charValue : '\0';
				short rightNull = rightAllowNull ? _columns[1].NullValue.shortValue : (short)0;
				sbyte resultNull = _resultColumn.NullValue.sbyteValue;
				for(int i = 0; i < count; i++)
				{if(leftAllowNull && leftNull == col1[i] || rightAllowNull && rightNull == col2[i])
					{
						res[i] = resultNull;
					}
					else
					{res[i] = (sbyte)(col1[i] * col2[i]);}}return;
			}
			for(int i = 0; i < count; i++)
			{
				// For example, 3 * -50 gives -150, stored as -150 + 256 = 106.
				res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}
	}
}
