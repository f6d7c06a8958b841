/*
 * Sums two columns row by row into a result buffer, through Op overloads that pair a long first
 * column with a long, int, short, sbyte or byte second column and a long, int, short, sbyte, byte,
 * char, double, float or decimal result array. A caller passes both operand arrays, the result
 * array and a row count, and each overload writes res[r] for rows 0 to count-1. When the inherited
 * _allowNull flag is set, the overload reads each operand's AllowNull and NullValue sentinel from
 * _columns and the result sentinel from _resultColumn once, then writes that result sentinel
 * wherever a nullable operand holds its sentinel. Otherwise every row is added directly. The sum
 * is formed in long arithmetic first and only then converted to the result element type.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Addition sum of two columns
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class AdditionBinary: C1.DataEngine.BinaryOperation
	{
		#region Ctor
		/// <summary>
		/// Hands both operand columns and the result column name to the base class. Op later reads
		/// operand null settings from _columns[0] and _columns[1] and the result sentinel from
		/// _resultColumn, all of which are base members. _name is set to a fixed label, so every
		/// instance carries the same operation name whatever columns it combines.
		/// </summary>
		public AdditionBinary(C1.DataEngine.ColumnImpl column1, C1.DataEngine.ColumnImpl column2, string resultColumn):base(column1,column2,resultColumn)
		{
			_name = "AdditionBinary";
		}

		/// <summary>
		/// The parameterless path sets the same _name as the column-taking constructor, so both
		/// construction routes report the same label. Op dereferences _columns and _resultColumn
		/// whenever _allowNull is true, so those members must be populated before such a call.
		/// </summary>
		public AdditionBinary ():base()
		{
			_name = "AdditionBinary";
		}
		#endregion
		
		#region Operate
		/// <summary>
		/// Long plus long into long. count is the number of rows processed, not an array length:
		/// col1, col2 and res each need at least count elements or indexing throws
		/// IndexOutOfRangeException. A count of zero or less makes both loops run no iterations and
		/// leaves res untouched.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			// The flag picks between two loops so that non-nullable data skips the per-row
			// sentinel comparisons entirely. The choice is made once per call, not per row.
			if(_allowNull)
			{
				// Nullability and sentinels are read once before the loop, so a change to the
				// column's settings during the loop has no effect on this call.
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				// When a column does not allow null, 0 is only a placeholder: the && in the row
				// test short-circuits on null1 being false, so np1 is never compared and a real 0
				// in col1 is still added normally.
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				long np2 = null2 ? _columns[1].NullValue.longValue : 0;
				// The result sentinel is read whenever _allowNull is set, even if neither operand
				// column allows null, so the result column's NullValue must be available in that
				// mode.
				long nrp = _resultColumn.NullValue.longValue;
				for(int r=0; r<count; r++)
				{
					// Null propagation: if either nullable operand holds its own sentinel, the row
					// becomes the result column's sentinel regardless of the other operand. A
					// genuine value equal to a sentinel cannot be told apart and is treated as
					// null too.
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// Plain long addition; in an unchecked context an overflowing sum wraps, for
					// example long.MaxValue + 1 becomes long.MinValue.
					res[r] = col1[r] + col2[r];
				}
			}
		}
		/// <summary>
		/// Same pattern with an int result: the sum is computed as long and then narrowed, so the
		/// null check and the addition behave exactly as in the long-result overload.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				long np2 = null2 ? _columns[1].NullValue.longValue : 0;
				// The result sentinel is taken as an int to match the element type of res.
				int nrp = _resultColumn.NullValue.intValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
					{res[r] = nrp;}
						else {res[r] = (int)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// The explicit cast keeps the low 32 bits in an unchecked context: a sum of
					// 3,000,000,000 is stored as -1,294,967,296.
					res[r] = (int)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Short result; the row test and null handling match the overloads above, only the
		/// conversion of the long sum differs.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, short[] res, int count)
		{
			if(_allowNull)
			{

				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				long np2 = null2 ? _columns[1].NullValue.longValue : 0;
				short nrp = _resultColumn.NullValue.shortValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (short)(col1[r] + col2[r]);}
				}
		}
		else
		{
			for(int r=0; r<count; r++)
				{
					// Narrowing to short keeps the low 16 bits in an unchecked context: a sum of
					// 40,000 is stored as 40,000 - 65,536 = -25,536.
					res[r] = (short)(col1[r] + col2[r]);
				}
		}
			}
		/// <summary>
		/// Signed byte result; the long sum is cut down to eight bits after the addition.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				long np2 = null2 ? _columns[1].NullValue.longValue : 0;
				sbyte nrp = _resultColumn.NullValue.sbyteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
					{res[r] = nrp;}
					else {res[r] = (sbyte)(col1[r] + col2[r]);}					
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// Unchecked narrowing to sbyte: a sum of 200 is stored as 200 - 256 = -56.
					res[r] = (sbyte)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Unsigned byte result, read from the result column's byteValue sentinel.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				long np2 = null2 ? _columns[1].NullValue.longValue : 0;
				byte nrp = _resultColumn.NullValue.byteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
					{res[r] = nrp;}
					else {res[r] = (byte)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// Unchecked narrowing to byte wraps modulo 256: 300 becomes 44 and -1 becomes
					// 255.
					res[r] = (byte)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Char result: the sum is stored as a UTF-16 code unit, so the column holds character
		/// codes rather than numbers.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				long np2 = null2 ? _columns[1].NullValue.longValue : 0;
				char nrp = _resultColumn.NullValue.charValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (char)(col1[r] + col2[r]);}					
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// Narrowing to char keeps the low 16 bits as an unsigned code: a sum of 70,000
					// is stored as 70,000 - 65,536 = 4,464, and -1 becomes 65,535.
					res[r] = (char)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Double result; no cast is written because C# converts long to double implicitly after
		/// the long addition.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				long np2 = null2 ? _columns[1].NullValue.longValue : 0;
				double nrp = _resultColumn.NullValue.doubleValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// The long sum is converted to double, which holds integers exactly only up to
					// 2^53: 9,007,199,254,740,993 is stored as 9,007,199,254,740,992.
					res[r] = col1[r] + col2[r];
				}
			}
		}
		/// <summary>
		/// Float result, again converted implicitly from the long sum.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				long np2 = null2 ? _columns[1].NullValue.longValue : 0;
				float nrp = _resultColumn.NullValue.floatValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// Float has a 24-bit significand, so sums above 2^24 can round: 16,777,217 is
					// stored as 16,777,216.
					res[r] = col1[r] + col2[r];
				}
			}
		}
		/// <summary>
		/// Decimal result. Decimal's range covers every long, so the conversion itself is exact;
		/// any overflow happens earlier, in the long addition.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				long np2 = null2 ? _columns[1].NullValue.longValue : 0;
				decimal nrp = _resultColumn.NullValue.decimalValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (decimal)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// The parentheses make the addition run in long before the conversion, so a
					// wrapped long sum is what reaches the decimal.
					res[r] = (decimal)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// The second column is int; each col2[r] is promoted to long for the addition, so the
		/// result matches the long-long overload for the same values.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				// The second sentinel is an int taken from intValue and compared with col2[r] in
				// int, so it must be expressed in the int column's own type.
				int np2 = null2 ? _columns[1].NullValue.intValue : 0;
				long nrp = _resultColumn.NullValue.longValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
							{res[r] = nrp;}
						else {res[r] = col1[r] + col2[r];}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// Mixed long and int operands add as long, so no int overflow can occur before
					// the sum is stored.
					res[r] = col1[r] + col2[r];
				}
			}
		}
		/// <summary>
		/// int second column with an int result: the sum is still formed in long and narrowed only
		/// at the store.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				int np2 = null2 ? _columns[1].NullValue.intValue : 0;
				int nrp = _resultColumn.NullValue.intValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
					{res[r] = nrp;}
					else {res[r] = (int)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// The cast applies to the long sum: 2,147,483,647 plus 1 gives 2,147,483,648
					// in long, which is stored as -2,147,483,648.
					res[r] = (int)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, int[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				int np2 = null2 ? _columns[1].NullValue.intValue : 0;
				short nrp = _resultColumn.NullValue.shortValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
					{res[r] = nrp;}
					else {res[r] = (short)(col1[r] + col2[r]);}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// As in the long-long short overload, only the low 16 bits of the long sum are
					// kept.
					res[r] = (short)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, int[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				int np2 = null2 ? _columns[1].NullValue.intValue : 0;
				sbyte nrp = _resultColumn.NullValue.sbyteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))					
					{res[r] = nrp;}
					else {res[r] = (sbyte)(col1[r] + col2[r]);}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (sbyte)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Byte result from a long and an int operand; a nullable operand's sentinel still takes
		/// priority over the wrapped sum.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				int np2 = null2 ? _columns[1].NullValue.intValue : 0;
				byte nrp = _resultColumn.NullValue.byteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (byte)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (byte)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Char result from long and int operands; the stored value is a character code derived
		/// from the long sum.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				int np2 = null2 ? _columns[1].NullValue.intValue : 0;
				char nrp = _resultColumn.NullValue.charValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (char)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (char)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Double result from long and int operands, converted implicitly after long addition.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				int np2 = null2 ? _columns[1].NullValue.intValue : 0;
				double nrp = _resultColumn.NullValue.doubleValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = col1[r] + col2[r];
				}
			}
		}
		internal override void Op(long[] col1, int[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				int np2 = null2 ? _columns[1].NullValue.intValue : 0;
				float nrp = _resultColumn.NullValue.floatValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
					{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = col1[r] + col2[r];
				}
			}
		}
		/// <summary>
		/// Decimal result from long and int operands; the null test runs before any conversion, so
		/// sentinel rows never go through the decimal cast.
		/// </summary>
		internal override void Op(long[] col1, int[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				int np2 = null2 ? _columns[1].NullValue.intValue : 0;
				decimal nrp = _resultColumn.NullValue.decimalValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
					{res[r] = nrp;}
					else {res[r] = (decimal)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (decimal)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// The second column is short; its sentinel comes from shortValue and is compared with
		/// col2[r] as a short.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				// When the second column does not allow null, the (short)0 placeholder is never
				// compared, because null2 being false short-circuits the test.
				short np2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
				long nrp = _resultColumn.NullValue.longValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// The short operand widens to long, so the addition cannot overflow in short
					// arithmetic.
					res[r] = col1[r] + col2[r];
				}
			}
		}
		internal override void Op(long[] col1, short[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				short np2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
				int nrp = _resultColumn.NullValue.intValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (int)(col1[r] + col2[r]);}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (int)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Short result from a long and a short operand; the result sentinel is read separately
		/// from the operand sentinel, so the two columns may use different null markers.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				short np2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
				short nrp = _resultColumn.NullValue.shortValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
					{res[r] = nrp;}
					else {res[r] = (short)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// Wraps to 16 bits just like the other short results: a sum of 32,768 is
					// stored as -32,768.
					res[r] = (short)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, short[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				short np2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nrp = _resultColumn.NullValue.sbyteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (sbyte)(col1[r] + col2[r]);}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (sbyte)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, short[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				short np2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nrp = _resultColumn.NullValue.byteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (byte)(col1[r] + col2[r]);}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (byte)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, short[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				short np2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
				char nrp = _resultColumn.NullValue.charValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (char)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (char)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Double result from long and short operands, converted implicitly.
		/// </summary>
		internal override void Op(long[] col1, short[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				short np2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
				double nrp = _resultColumn.NullValue.doubleValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = col1[r] + col2[r];
				}
			}
		}
		internal override void Op(long[] col1, short[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				short np2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
				float nrp = _resultColumn.NullValue.floatValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = col1[r] + col2[r];
				}
			}
		}
		internal override void Op(long[] col1, short[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				short np2 = null2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal nrp = _resultColumn.NullValue.decimalValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (decimal)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (decimal)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// The second column is sbyte; its sentinel is read from sbyteValue and compared in that
		/// type.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				sbyte np2 = null2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nrp = _resultColumn.NullValue.longValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
					{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// The sbyte operand sign-extends to long, so a col2 value of -1 subtracts one
					// from col1.
					res[r] = col1[r] + col2[r];
				}
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				sbyte np2 = null2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nrp = _resultColumn.NullValue.intValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (int)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (int)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				sbyte np2 = null2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nrp = _resultColumn.NullValue.shortValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (short)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (short)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Sbyte result from long and sbyte operands; the sum is still formed in long before being
		/// cut to eight bits.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				sbyte np2 = null2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nrp = _resultColumn.NullValue.sbyteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (sbyte)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// Unchecked narrowing to sbyte: a sum of 128 is stored as -128.
					res[r] = (sbyte)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				sbyte np2 = null2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nrp = _resultColumn.NullValue.byteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (byte)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (byte)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				sbyte np2 = null2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nrp = _resultColumn.NullValue.charValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = (char)(col1[r] + col2[r]);}	
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (char)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Double result from long and sbyte operands, with the long sum converted implicitly.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				sbyte np2 = null2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nrp = _resultColumn.NullValue.doubleValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = col1[r] + col2[r];
				}
			}
		}
		internal override void Op(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				sbyte np2 = null2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nrp = _resultColumn.NullValue.floatValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))						
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = col1[r] + col2[r];
				}
			}
		}
		/// <summary>
		/// Decimal result from long and sbyte operands; sentinel rows take the result column's
		/// decimalValue without any addition.
		/// </summary>
		internal override void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				sbyte np2 = null2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nrp = _resultColumn.NullValue.decimalValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))
						{res[r] = nrp; }
					else {res[r] = (decimal)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (decimal)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// The second column is byte; its sentinel comes from byteValue. The byte operand widens to
		/// long as a non-negative value.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, long[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				byte np2 = null2 ? _columns[1].NullValue.byteValue : (byte)0;
				long nrp = _resultColumn.NullValue.longValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))						
						{res[r] = nrp;}
					else {res[r] = col1[r] + col2[r];}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					// Since byte values are 0 to 255, col2 can only raise col1 here, unless the
					// long addition itself wraps.
					res[r] = col1[r] + col2[r];
				}
			}
		}
		internal override void Op(long[] col1, byte[] col2, int[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				byte np2 = null2 ? _columns[1].NullValue.byteValue : (byte)0;
				int nrp = _resultColumn.NullValue.intValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))						
						{res[r] = nrp;}
					else {res[r] = (int)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (int)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, byte[] col2, short[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				byte np2 = null2 ? _columns[1].NullValue.byteValue : (byte)0;
				short nrp = _resultColumn.NullValue.shortValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))						
						{res[r] = nrp;}
					else {res[r] = (short)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (short)(col1[r] + col2[r]);
				}
			}
		}
		internal override void Op(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				byte np2 = null2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nrp = _resultColumn.NullValue.sbyteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))						
						{res[r] = nrp;}
					else {res[r] = (sbyte)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (sbyte)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Byte result from long and byte operands; the long sum is narrowed after addition, so 200
		/// + 100 gives 300, stored as 44.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, byte[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				byte np2 = null2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte nrp = _resultColumn.NullValue.byteValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))						
						{res[r] = nrp;}
					else {res[r] = (byte)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (byte)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Char result from long and byte operands, stored as a character code taken from the low
		/// 16 bits of the long sum.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, char[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				byte np2 = null2 ? _columns[1].NullValue.byteValue : (byte)0;
				char nrp = _resultColumn.NullValue.charValue;
				for(int r=0; r<count; r++)
				{
					if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))						
					{res[r] = nrp;}
					else {res[r] = (char)(col1[r] + col2[r]);}
				}
			}
			else
			{
				for(int r=0; r<count; r++)
				{
					res[r] = (char)(col1[r] + col2[r]);
				}
			}
		}
		/// <summary>
		/// Double result from a long and a byte operand: the null test matches the other overloads
		/// and the long sum is converted implicitly.
		/// </summary>
		internal override void Op(long[] col1, byte[] col2, double[] res, int count)
		{
			if(_allowNull)
			{
				bool null1 = _columns[0].AllowNull;
				bool null2 = _columns[1].AllowNull;
				long np1 = null1 ? _columns[0].NullValue.longValue : 0;
				byte np2 = null2 ? _columns[1].NullValue.byteValue : (byte)0;
				double nrp = _resultColumn.NullValue.doubleValue;
				for(int r=0; r<count; r++)
					{
						if((null1 && np1 == col1[r]) || (null2 && np2 == col2[r]))						
						{res[r] = nrp;}
						else {res[r] = col1[r] + col2[r];}
					}
				}
			else
			{
			for(int r=0; r<count; r++)
			{
				// Without null handling, each row is the long sum converted to double, with
				// rounding above 2^53 as in the long-long double overload.
				res[r] = col1[r] + col2[r];
			}
			}
			
		}
		#endregion
	}
}
