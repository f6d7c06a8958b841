/*
 * Adds a double column to a second column row by row and writes each sum into a result array. Each
 * Op overload handles one combination of right-operand element type and result element type. The
 * right operand is sbyte, byte, char, double or float, and the result is long, int, short, sbyte,
 * byte, char, double, float or decimal. Every overload forms the sum in double and then casts it,
 * so integral results are truncated toward zero. When the inherited _allowNull flag is set, an
 * overload reads AllowNull and NullValue from _columns[0], _columns[1] and _resultColumn before
 * its loop, and writes the result sentinel for any row where an operand equals its column's
 * sentinel; otherwise a second loop only adds.
 */
namespace C1.DataEngine
{
	#region ** class AdditionBinary
	/// <summary>
	/// Addition overloads whose left operand is a double array, each overriding a BinaryOperation
	/// method with the same signature. They write only into res and read the inherited _allowNull,
	/// _columns and _resultColumn fields, treating _columns[0] as col1's column and _columns[1] as
	/// col2's.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true,ApplyToMembers=true)]
	class AdditionBinary: BinaryOperation
	{
		/// <summary>
		/// Double plus sbyte into long: the sbyte is promoted to double, the sum is taken in
		/// double, and the cast truncates toward zero, so 2.5 plus -3 gives -0.5, stored as 0. No
		/// range check is made on the cast.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				// The per-column flags and sentinels are read once here instead of on every row,
				// and they are taken by position, so col1 must belong to _columns[0] and col2 to
				// _columns[1].
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				// When a column does not allow nulls, its fallback 0 is never compared, because
				// the && in the loop test short-circuits on the false flag; a real 0 in that
				// column is still added normally.
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.sbyteValue : 0;
				// The result sentinel is read through the accessor matching res's element type,
				// here the long one, and is copied unchanged into null rows.
				var resNullValue = _resultColumn.NullValue.longValue;

				// Only rows 0 to count-1 are written; a count of zero or less writes nothing, and
				// an array shorter than count throws IndexOutOfRangeException partway through.
				// With a col1 sentinel of -1, a row holding -1 in col1 gets the result sentinel
				// whatever col2 holds.
				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (long)(col1[row] + col2[row]);
				}
			}
			else
			{
				// Without _allowNull no sentinel is compared, so a value that happens to equal a
				// sentinel is added like any other: -1 plus 5 stores 4.
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (long)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Same flow as the long overload, but the sum is truncated to int: 10.9 plus 5 gives 15.9,
		/// stored as 15. A null row receives the result column's int sentinel.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.sbyteValue : 0;
				var resNullValue = _resultColumn.NullValue.intValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (int)(col1[row] + col2[row]);
				}
			}
			else
			{
				// This fast path keeps the same truncation as the guarded loop, so a row's value
				// does not depend on which branch ran unless it is a null row.
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (int)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Short result: -7.8 plus -100 gives -107.8, which truncates toward zero to -107. Sums
		/// beyond -32768 to 32767 are cast without any range check here.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.sbyteValue : 0;
				var resNullValue = _resultColumn.NullValue.shortValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (short)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (short)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Sbyte result from an sbyte operand: 20.6 plus 100 gives 120.6, stored as 120. The target
		/// range is -128 to 127, and the cast is not range-checked here.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.sbyteValue : 0;
				var resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Byte result: 3.2 plus 4 gives 7.2, stored as 7. The sbyte operand can be negative, so
		/// sums below zero can occur, and no range check is made before the cast to 0 to 255.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.sbyteValue : 0;
				var resNullValue = _resultColumn.NullValue.byteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (byte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (byte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Char result: the truncated sum becomes a UTF-16 code unit, so 60.5 plus 5 gives 65.5,
		/// stored as 65, which is 'A'.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.sbyteValue : 0;
				// Null rows get this char sentinel directly; it is not derived from either
				// operand.
				var resNullValue = _resultColumn.NullValue.charValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (char)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (char)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Double result: the sum is already double, so the cast changes nothing and the stored
		/// value is the IEEE sum; 0.25 plus -1 gives -0.75 exactly.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.sbyteValue : 0;
				var resNullValue = _resultColumn.NullValue.doubleValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (double)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (double)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Float result: the double sum is rounded to the nearest float, so 16777217.0 plus 0
		/// stores 16777216f, because float holds integers exactly only up to 2^24 and the tie
		/// rounds to even.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.sbyteValue : 0;
				// The float sentinel is stored as is, so null rows are not affected by the
				// rounding that applies to computed sums.
				var resNullValue = _resultColumn.NullValue.floatValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (float)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (float)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Decimal result: the sum is formed in double and then explicitly converted, so 1.5 plus 2
		/// gives 3.5m. That conversion throws OverflowException for NaN, infinity or a magnitude
		/// beyond decimal's range, which ends the loop with earlier rows already written.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.sbyteValue : 0;
				// The decimal sentinel is copied directly, so null rows never pass through the
				// double-to-decimal conversion and cannot throw.
				var resNullValue = _resultColumn.NullValue.decimalValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (decimal)(double)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (decimal)(double)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Byte operand into long: the byte lies from 0 to 255 and is promoted to double, so it
		/// never lowers the sum; 1000.7 plus 255 gives 1255.7, stored as 1255.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, long[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				// The byte sentinel is compared for exact equality with each col2 element; only an
				// exact match marks the row as null.
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.byteValue : 0;
				var resNullValue = _resultColumn.NullValue.longValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (long)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (long)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Int result: truncation goes toward zero, not downward, so -0.5 plus 0 gives 0 and -1.5
		/// plus 0 gives -1.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, int[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.byteValue : 0;
				var resNullValue = _resultColumn.NullValue.intValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (int)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (int)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Short result from a byte operand: 32000.9 plus 200 gives 32200.9, stored as 32200.
		/// Larger sums leave the short range, and the cast has no range check here.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, short[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.byteValue : 0;
				var resNullValue = _resultColumn.NullValue.shortValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (short)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (short)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Sbyte result: -130.0 plus 5 gives -125, which fits the sbyte range; null rows take the
		/// result column's sbyte sentinel.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.byteValue : 0;
				var resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Byte into byte: 250.4 plus 5 gives 255.4, stored as 255, the top of the byte range. No
		/// range check guards larger sums.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.byteValue : 0;
				var resNullValue = _resultColumn.NullValue.byteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (byte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (byte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Char result from a byte operand: 64.0 plus 1 gives 65.0, stored as the code unit 'A'.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.byteValue : 0;
				var resNullValue = _resultColumn.NullValue.charValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (char)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (char)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Double result: the sum is rounded to the nearest double, so 1e16 plus 3 gives
		/// 10000000000000004, because doubles above 2^53 are 2 apart and ties go to even.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.byteValue : 0;
				var resNullValue = _resultColumn.NullValue.doubleValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (double)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (double)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Float result: 0.1 plus 1 is computed in double, and only the final 1.1 is rounded, so
		/// the stored value is the float nearest 1.1.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.byteValue : 0;
				var resNullValue = _resultColumn.NullValue.floatValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (float)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (float)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Decimal result from a byte operand: 2.25 plus 10 gives 12.25m. Outside null rows, a NaN
		/// or infinite col1 value makes the conversion throw OverflowException.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.byteValue : 0;
				var resNullValue = _resultColumn.NullValue.decimalValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (decimal)(double)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (decimal)(double)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Char operand into long: the char is promoted by its UTF-16 code unit value, so 1.9 plus
		/// 'A' (65) gives 66.9, stored as 66.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				// The fallback is written as (char)0, so both branches of the conditional are
				// char. As elsewhere, it is never compared when col2 does not allow nulls.
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.charValue : (char)0;
				var resNullValue = _resultColumn.NullValue.longValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (long)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (long)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Int result: -70.2 plus 'A' (65) gives -5.2, stored as -5.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.charValue : (char)0;
				var resNullValue = _resultColumn.NullValue.intValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (int)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (int)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Short result: 100.5 plus the code unit 65535 gives 65635.5, which lies outside the short
		/// range; the cast has no range check here.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.charValue : (char)0;
				var resNullValue = _resultColumn.NullValue.shortValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (short)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (short)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Sbyte result: 0.0 plus '0' (48) gives 48, stored as 48; null rows take the result
		/// column's sbyte sentinel.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.charValue : (char)0;
				var resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Byte result: -32.0 plus ' ' (32) gives 0, stored as 0.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.charValue : (char)0;
				var resNullValue = _resultColumn.NullValue.byteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (byte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (byte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Char to char: adding 1.0 to 'a' (97) gives 98, stored as 'b', so col1 shifts each code
		/// unit by its truncated amount.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.charValue : (char)0;
				var resNullValue = _resultColumn.NullValue.charValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (char)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (char)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Double result: the char's code unit is added exactly, so 0.5 plus 'A' gives 65.5.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.charValue : (char)0;
				var resNullValue = _resultColumn.NullValue.doubleValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (double)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (double)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Float result: 1e10 plus 'A' gives 10000000065, which float cannot hold. The nearest
		/// float, 10000000000, is stored because floats near that size are 1024 apart.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.charValue : (char)0;
				var resNullValue = _resultColumn.NullValue.floatValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (float)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (float)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Decimal result: 0.125 plus 'A' gives 65.125m. NaN or infinite col1 values outside null
		/// rows throw OverflowException during conversion.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.charValue : (char)0;
				var resNullValue = _resultColumn.NullValue.decimalValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (decimal)(double)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (decimal)(double)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Two double columns into long: 1.75 plus 2.5 gives 4.25, stored as 4.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				// Both sentinels are doubles compared with ==, so a NaN sentinel matches no row,
				// since NaN never equals itself; -0.0 and 0.0 compare equal, so either one marks a
				// row as null.
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.doubleValue : 0;
				var resNullValue = _resultColumn.NullValue.longValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (long)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (long)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Int result: -2.5 plus -2.5 gives -5.0, stored as -5, and 0.9 plus 0.9 gives 1.8, stored
		/// as 1.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.doubleValue : 0;
				var resNullValue = _resultColumn.NullValue.intValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (int)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (int)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Short result: 30000.0 plus 2767.9 gives 32767.9, stored as 32767, the largest short.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.doubleValue : 0;
				var resNullValue = _resultColumn.NullValue.shortValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (short)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (short)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Sbyte result: 63.5 plus 63.5 gives 127.0, the largest sbyte; null rows take the result
		/// column's sbyte sentinel.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.doubleValue : 0;
				var resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Byte result: 0.6 plus 0.6 gives 1.2, stored as 1. Sums below 0 or above 255 are not
		/// range-checked here.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.doubleValue : 0;
				var resNullValue = _resultColumn.NullValue.byteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (byte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (byte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Char result: 32.4 plus 32.7 gives about 65.1, stored as 'A'.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.doubleValue : 0;
				var resNullValue = _resultColumn.NullValue.charValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (char)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (char)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Double into double: apart from the sentinel test, the only work is the IEEE addition.
		/// 0.1 plus 0.2 stores 0.30000000000000004, and a NaN operand gives NaN.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.doubleValue : 0;
				var resNullValue = _resultColumn.NullValue.doubleValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (double)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (double)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Float result: the double sum is rounded once to float; 0.1 plus 0.2 stores the float
		/// nearest 0.30000000000000004, which is 0.3f.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.doubleValue : 0;
				var resNullValue = _resultColumn.NullValue.floatValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (float)(col1[row] + col2[row]);
				}
			}
			else
			{
				// Rounding to float happens after the double addition, so the result can differ
				// from adding two floats.
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (float)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Decimal result: 1.25 plus 1.25 gives 2.5m. 1e300 plus 1e300 exceeds decimal's range of
		/// about 7.9e28 and throws OverflowException, leaving earlier rows written.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.doubleValue : 0;
				var resNullValue = _resultColumn.NullValue.decimalValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (decimal)(double)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (decimal)(double)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Float operand into long: the float is widened to double exactly before adding, so 0.5f
		/// plus 2.25 gives 2.75, stored as 2.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				// The float sentinel is compared as a float with each col2 element, so only that
				// exact float value marks a row as null.
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.floatValue : 0;
				var resNullValue = _resultColumn.NullValue.longValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (long)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (long)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Int result: 100.0 plus -0.75f gives 99.25, stored as 99.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.floatValue : 0;
				var resNullValue = _resultColumn.NullValue.intValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (int)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (int)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Short result: -1.5 plus -1.5f gives -3.0, stored as -3.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.floatValue : 0;
				var resNullValue = _resultColumn.NullValue.shortValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (short)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (short)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Sbyte result: 12.5 plus 0.25f gives 12.75, stored as 12.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.floatValue : 0;
				var resNullValue = _resultColumn.NullValue.sbyteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (sbyte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Byte result: 200.0 plus 55.9f gives a little over 255.9, because 55.9f is not exact, and
		/// it is stored as 255.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.floatValue : 0;
				var resNullValue = _resultColumn.NullValue.byteValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (byte)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (byte)(col1[row] + col2[row]);
				}
			}        
		}
		/// <summary>
		/// Char result: 64.0 plus 1.5f gives 65.5, stored as 'A'; null rows take the result
		/// column's char sentinel.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			// null value check for each column
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col1NullValue = (col1AllowNull) ? _columns[0].NullValue.doubleValue : 0;
				var col2AllowNull = _columns[1].AllowNull;
				var col2NullValue = (col2AllowNull) ? _columns[1].NullValue.floatValue : 0;
				var resNullValue = _resultColumn.NullValue.charValue;

				for (int row = 0; row < count; row++)
				{
					// set last column result
					if ((col1AllowNull && col1NullValue == col1[row]) || (col2AllowNull && col2NullValue == col2[row]))
						res[row] = resNullValue;
					else
						res[row] = (char)(col1[row] + col2[row]);
				}
			}
			else
			{
				for (int row = 0; row < count; row++)
				{
					// set last column result
					res[row] = (char)(col1[row] + col2[row]);
				}
			}        
		}
	}
	#endregion
}
