/*
 * Element-wise subtraction kernels whose first operand is a char column. Each Op overload takes
 * two operand arrays and a result array of one element type, and writes col1[i] - col2[i] into
 * res[i] for the first count rows. Each overload converts the operands as its result type needs:
 * some widen before subtracting, others subtract and then narrow. When the operation's _allowNull
 * flag is set, each row is first tested against the null sentinels of the input columns, and a
 * matching row gets the result column's null sentinel instead of a difference. Every loop rechecks
 * _cancelled on each row.
 */
using C1.DataEngine.Native;


namespace
C1.DataEngine
{
	/// <summary>
	/// The overloads below differ only in element types and conversions, so a change to the null
	/// rule or the cancellation rule has to be repeated in every one of them to keep them
	/// consistent.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class SubtractBinary : BinaryOperation
	{

		/// <summary>
		/// Subtracts a short column from a char column into decimal. Casting col1 to decimal first
		/// makes this decimal arithmetic, so the result is exact: 'A' (65) minus 100 gives -35m.
		/// col1, col2 and res must each hold at least count elements, or indexing throws. A count
		/// of zero or less writes nothing.
		/// </summary>
		internal override void Op( char[] col1 , short[] col2 , decimal[] res , int
count )
		{
			// _allowNull selects the path that checks sentinels on every row. When it is false, a
			// stored sentinel value is subtracted like ordinary data.
			if ( _allowNull )
			{
				// Each operand column decides on its own whether it has a null sentinel. A column
				// without one never marks a row as null.
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				// The zero fallback is only a placeholder. The test below checks b1 first, so
				// c1Val is never compared when the column has no sentinel, and a real zero char
				// stays data.
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				short c2Val = b2 ? _columns[ 1 ].NullValue.shortValue : (short) 0;
				// The result sentinel is read once, before the loop, and is used whichever operand
				// turns out to be null.
				decimal cresVal = _resultColumn.NullValue.decimalValue;
				// _cancelled is checked before every row. Once it is set the loop exits, and rows
				// from that index onward keep whatever res held before.
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					// A row is null when either operand equals its own column's sentinel. If both
					// columns match, the row still gets a single cresVal.
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (decimal) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				// This loop has no per-row branch, and it writes the same differences the
				// null-aware loop writes for its non-null rows.
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (decimal) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// char minus sbyte into long. col1 is widened to long first, so the difference is computed
		/// in 64 bits and cannot overflow: 'A' (65) minus -128 gives 193.
		/// </summary>
		internal override void Op( char[] col1 , sbyte[] col2 , long[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				sbyte c2Val = b2 ? _columns[ 1 ].NullValue.sbyteValue : (sbyte) 0;
				long cresVal = _resultColumn.NullValue.longValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (long) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (long) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into int. Both operands promote to int, and the widest possible difference, 65535 minus
		/// -128 = 65663, fits, so no narrowing happens.
		/// </summary>
		internal override void Op( char[] col1 , sbyte[] col2 , int[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				sbyte c2Val = b2 ? _columns[ 1 ].NullValue.sbyteValue : (sbyte) 0;
				int cresVal = _resultColumn.NullValue.intValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (int) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (int) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into short. The difference is computed as int and then narrowed with an explicit cast.
		/// In C#'s default unchecked context this keeps the low 16 bits, so 65535 minus 0 becomes
		/// -1.
		/// </summary>
		internal override void Op( char[] col1 , sbyte[] col2 , short[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				sbyte c2Val = b2 ? _columns[ 1 ].NullValue.sbyteValue : (sbyte) 0;
				short cresVal = _resultColumn.NullValue.shortValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					// Both branches narrow the same way, so the null-aware path and the plain path
					// agree on every non-null row.
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (short) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (short) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into sbyte. Only the low 8 bits of the int difference are kept in the default unchecked
		/// context, so 'A' (65) minus -100 = 165 is stored as -91.
		/// </summary>
		internal override void Op( char[] col1 , sbyte[] col2 , sbyte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				sbyte c2Val = b2 ? _columns[ 1 ].NullValue.sbyteValue : (sbyte) 0;
				sbyte cresVal = _resultColumn.NullValue.sbyteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into byte. A negative difference wraps rather than clamps in the default unchecked
		/// context: 'A' (65) minus 100 = -35 is stored as 221.
		/// </summary>
		internal override void Op( char[] col1 , sbyte[] col2 , byte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				sbyte c2Val = b2 ? _columns[ 1 ].NullValue.sbyteValue : (sbyte) 0;
				byte cresVal = _resultColumn.NullValue.byteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (byte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (byte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into char. The int difference is reinterpreted as a UTF-16 code unit, so 'a' (97) minus
		/// 1 gives '`' (96), and 0 minus 1 wraps to code unit 65535.
		/// </summary>
		internal override void Op( char[] col1 , sbyte[] col2 , char[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				sbyte c2Val = b2 ? _columns[ 1 ].NullValue.sbyteValue : (sbyte) 0;
				char cresVal = _resultColumn.NullValue.charValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (char) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (char) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into double. col1 is cast to double before subtracting, and every char and sbyte
		/// difference is represented exactly.
		/// </summary>
		internal override void Op( char[] col1 , sbyte[] col2 , double[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				sbyte c2Val = b2 ? _columns[ 1 ].NullValue.sbyteValue : (sbyte) 0;
				double cresVal = _resultColumn.NullValue.doubleValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (double) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (double) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into float. Float's 24-bit mantissa holds every difference possible here exactly, since
		/// none exceeds 65663 in size.
		/// </summary>
		internal override void Op( char[] col1 , sbyte[] col2 , float[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				sbyte c2Val = b2 ? _columns[ 1 ].NullValue.sbyteValue : (sbyte) 0;
				float cresVal = _resultColumn.NullValue.floatValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (float) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (float) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into decimal. Same exact decimal arithmetic as the short overload, with an sbyte right
		/// operand.
		/// </summary>
		internal override void Op( char[] col1 , sbyte[] col2 , decimal[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				sbyte c2Val = b2 ? _columns[ 1 ].NullValue.sbyteValue : (sbyte) 0;
				decimal cresVal = _resultColumn.NullValue.decimalValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (decimal) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (decimal) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// char minus byte into long. Both operands are unsigned, so the difference ranges from
		/// -255 to 65535, and it is widened to 64 bits before the subtraction.
		/// </summary>
		internal override void Op( char[] col1 , byte[] col2 , long[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				byte c2Val = b2 ? _columns[ 1 ].NullValue.byteValue : (byte) 0;
				long cresVal = _resultColumn.NullValue.longValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (long) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (long) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into int. Both operands promote to int, so the range -255 to 65535 is held without loss.
		/// </summary>
		internal override void Op( char[] col1 , byte[] col2 , int[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				byte c2Val = b2 ? _columns[ 1 ].NullValue.byteValue : (byte) 0;
				int cresVal = _resultColumn.NullValue.intValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (int) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (int) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into short. In the default unchecked context, differences above 32767 wrap: 40000 minus
		/// 0 is stored as -25536.
		/// </summary>
		internal override void Op( char[] col1 , byte[] col2 , short[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				byte c2Val = b2 ? _columns[ 1 ].NullValue.byteValue : (byte) 0;
				short cresVal = _resultColumn.NullValue.shortValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (short) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (short) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into sbyte. Only the low 8 bits survive, so 'A' (65) minus 200 = -135 is stored as 121.
		/// </summary>
		internal override void Op( char[] col1 , byte[] col2 , sbyte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				byte c2Val = b2 ? _columns[ 1 ].NullValue.byteValue : (byte) 0;
				sbyte cresVal = _resultColumn.NullValue.sbyteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into byte. 'A' (65) minus 66 = -1 is stored as 255, the low 8 bits of the int
		/// difference.
		/// </summary>
		internal override void Op( char[] col1 , byte[] col2 , byte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				byte c2Val = b2 ? _columns[ 1 ].NullValue.byteValue : (byte) 0;
				byte cresVal = _resultColumn.NullValue.byteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (byte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (byte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into char. A negative difference wraps to the top of the UTF-16 range: 0 minus 1 gives
		/// code unit 65535.
		/// </summary>
		internal override void Op( char[] col1 , byte[] col2 , char[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				byte c2Val = b2 ? _columns[ 1 ].NullValue.byteValue : (byte) 0;
				char cresVal = _resultColumn.NullValue.charValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (char) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (char) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into double. Cast-first subtraction, exact for every char and byte value.
		/// </summary>
		internal override void Op( char[] col1 , byte[] col2 , double[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				byte c2Val = b2 ? _columns[ 1 ].NullValue.byteValue : (byte) 0;
				double cresVal = _resultColumn.NullValue.doubleValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (double) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (double) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into float. Every difference in -255..65535 can be represented exactly, so the
		/// cast-first subtraction loses nothing.
		/// </summary>
		internal override void Op( char[] col1 , byte[] col2 , float[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				byte c2Val = b2 ? _columns[ 1 ].NullValue.byteValue : (byte) 0;
				float cresVal = _resultColumn.NullValue.floatValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (float) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (float) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into decimal. Exact decimal arithmetic with a byte right operand.
		/// </summary>
		internal override void Op( char[] col1 , byte[] col2 , decimal[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				byte c2Val = b2 ? _columns[ 1 ].NullValue.byteValue : (byte) 0;
				decimal cresVal = _resultColumn.NullValue.decimalValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (decimal) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (decimal) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// char minus char into long. The two code units are subtracted as numbers, giving -65535
		/// to 65535, so 'b' minus 'a' is 1.
		/// </summary>
		internal override void Op( char[] col1 , char[] col2 , long[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				// Both sentinels are char values here and are compared against each row by code
				// unit.
				char c2Val = b2 ? _columns[ 1 ].NullValue.charValue : (char) 0;
				long cresVal = _resultColumn.NullValue.longValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (long) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (long) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into int. C# promotes char operands to int even without the cast, so the full
		/// -65535..65535 range fits.
		/// </summary>
		internal override void Op( char[] col1 , char[] col2 , int[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				char c2Val = b2 ? _columns[ 1 ].NullValue.charValue : (char) 0;
				int cresVal = _resultColumn.NullValue.intValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (int) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (int) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into short. The int difference is narrowed to 16 bits, so 'a' (97) minus 'b' (98) gives
		/// -1, and so does 65535 minus 0.
		/// </summary>
		internal override void Op( char[] col1 , char[] col2 , short[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				char c2Val = b2 ? _columns[ 1 ].NullValue.charValue : (char) 0;
				short cresVal = _resultColumn.NullValue.shortValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (short) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (short) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into sbyte. Only the low 8 bits are kept: 'z' (122) minus 'A' (65) = 57 fits, but 300
		/// minus 0 is stored as 44.
		/// </summary>
		internal override void Op( char[] col1 , char[] col2 , sbyte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				char c2Val = b2 ? _columns[ 1 ].NullValue.charValue : (char) 0;
				sbyte cresVal = _resultColumn.NullValue.sbyteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into byte. 'a' minus 'b' = -1 is stored as 255.
		/// </summary>
		internal override void Op( char[] col1 , char[] col2 , byte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				char c2Val = b2 ? _columns[ 1 ].NullValue.charValue : (char) 0;
				byte cresVal = _resultColumn.NullValue.byteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (byte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (byte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into char. char minus char yields int in C#, so the cast back to char is required, and
		/// 'a' minus 'b' wraps to code unit 65535.
		/// </summary>
		internal override void Op( char[] col1 , char[] col2 , char[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				char c2Val = b2 ? _columns[ 1 ].NullValue.charValue : (char) 0;
				char cresVal = _resultColumn.NullValue.charValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (char) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (char) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into double. Cast-first subtraction, exact for every pair of chars.
		/// </summary>
		internal override void Op( char[] col1 , char[] col2 , double[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				char c2Val = b2 ? _columns[ 1 ].NullValue.charValue : (char) 0;
				double cresVal = _resultColumn.NullValue.doubleValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (double) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (double) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into float. The largest difference, 65535, lies within the range of integers float holds
		/// exactly.
		/// </summary>
		internal override void Op( char[] col1 , char[] col2 , float[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				char c2Val = b2 ? _columns[ 1 ].NullValue.charValue : (char) 0;
				float cresVal = _resultColumn.NullValue.floatValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (float) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (float) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into decimal. Exact decimal arithmetic over two char operands.
		/// </summary>
		internal override void Op( char[] col1 , char[] col2 , decimal[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				char c2Val = b2 ? _columns[ 1 ].NullValue.charValue : (char) 0;
				decimal cresVal = _resultColumn.NullValue.decimalValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (decimal) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (decimal) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// char minus double into long. The subtraction runs in double, and the explicit cast
		/// truncates toward zero: 'A' (65) minus 0.7 = 64.3 gives 64, and 65 minus 65.7 = -0.7
		/// gives 0.
		/// </summary>
		internal override void Op( char[] col1 , double[] col2 , long[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				// The double sentinel is compared with ==, which is exact. A value that differs by
				// any rounding counts as data, and NaN equals nothing, itself included.
				double c2Val = b2 ? _columns[ 1 ].NullValue.doubleValue : 0;
				long cresVal = _resultColumn.NullValue.longValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					// Unlike the integral overloads, the cast wraps the whole difference, because
					// the double operand already makes the subtraction floating-point.
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (long) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (long) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into int. The double difference is truncated toward zero, so a fractional right operand
		/// only matters when it crosses a whole number: 66 minus 0.9 = 65.1 gives 65.
		/// </summary>
		internal override void Op( char[] col1 , double[] col2 , int[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				double c2Val = b2 ? _columns[ 1 ].NullValue.doubleValue : 0;
				int cresVal = _resultColumn.NullValue.intValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (int) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (int) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into short. The double difference is truncated toward zero. In the default unchecked
		/// context, a difference that is NaN or outside the short range gives a value C# leaves
		/// unspecified.
		/// </summary>
		internal override void Op( char[] col1 , double[] col2 , short[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				double c2Val = b2 ? _columns[ 1 ].NullValue.doubleValue : 0;
				short cresVal = _resultColumn.NullValue.shortValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (short) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (short) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into sbyte. 'A' (65) minus 2.5 = 62.5 truncates to 62, which lies within the sbyte
		/// range.
		/// </summary>
		internal override void Op( char[] col1 , double[] col2 , sbyte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				double c2Val = b2 ? _columns[ 1 ].NullValue.doubleValue : 0;
				sbyte cresVal = _resultColumn.NullValue.sbyteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into byte. As with sbyte, the result is defined only when the truncated difference fits
		/// in 0..255.
		/// </summary>
		internal override void Op( char[] col1 , double[] col2 , byte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				double c2Val = b2 ? _columns[ 1 ].NullValue.doubleValue : 0;
				byte cresVal = _resultColumn.NullValue.byteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (byte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (byte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into char. The double difference is first truncated into ushort and then reinterpreted
		/// as a code unit: 'B' (66) minus 0.5 = 65.5 gives 65, which is 'A'.
		/// </summary>
		internal override void Op( char[] col1 , double[] col2 , char[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				double c2Val = b2 ? _columns[ 1 ].NullValue.doubleValue : 0;
				char cresVal = _resultColumn.NullValue.charValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (char) ((ushort) (col1[ i ] - col2[ i ]));
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (char) ((ushort) (col1[ i ] - col2[ i ]));
			}
		}

		/// <summary>
		/// Into double. The char is widened and subtracted in double, so the result keeps the right
		/// operand's full precision.
		/// </summary>
		internal override void Op( char[] col1 , double[] col2 , double[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				double c2Val = b2 ? _columns[ 1 ].NullValue.doubleValue : 0;
				double cresVal = _resultColumn.NullValue.doubleValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (double) col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (double) col1[ i ] - col2[ i ];
			}
		}

		/// <summary>
		/// Into float. The subtraction is done in double, and only the final difference is rounded
		/// to float, so 65 minus 1e-9 comes out as 65f.
		/// </summary>
		internal override void Op( char[] col1 , double[] col2 , float[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				double c2Val = b2 ? _columns[ 1 ].NullValue.doubleValue : 0;
				float cresVal = _resultColumn.NullValue.floatValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (float) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (float) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into decimal. Unlike the overloads with integral operands, the difference is computed in
		/// double and then converted, so the decimal inherits double rounding. The conversion
		/// throws OverflowException when the difference is NaN, infinite or beyond decimal's range.
		/// </summary>
		internal override void Op( char[] col1 , double[] col2 , decimal[] res ,
int count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				double c2Val = b2 ? _columns[ 1 ].NullValue.doubleValue : 0;
				decimal cresVal = _resultColumn.NullValue.decimalValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					// If that conversion throws, rows before i have already been written and the
					// later rows are left unchanged.
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (decimal) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (decimal) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// char minus float into long. The char converts to float, and the float difference is
		/// truncated toward zero: 'A' (65) minus 0.25f = 64.75 gives 64.
		/// </summary>
		internal override void Op( char[] col1 , float[] col2 , long[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				// The float sentinel is compared exactly, the same way as the double sentinel in
				// the double-operand overloads.
				float c2Val = b2 ? _columns[ 1 ].NullValue.floatValue : 0;
				long cresVal = _resultColumn.NullValue.longValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (long) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (long) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into int. Float subtraction, then truncation. Chars up to 65535 are exact in float, so
		/// only the right operand's precision affects the result.
		/// </summary>
		internal override void Op( char[] col1 , float[] col2 , int[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				float c2Val = b2 ? _columns[ 1 ].NullValue.floatValue : 0;
				int cresVal = _resultColumn.NullValue.intValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (int) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (int) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into short. The truncated float difference is narrowed to 16 bits, and the result is
		/// defined only while it lies within the short range.
		/// </summary>
		internal override void Op( char[] col1 , float[] col2 , short[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				float c2Val = b2 ? _columns[ 1 ].NullValue.floatValue : 0;
				short cresVal = _resultColumn.NullValue.shortValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (short) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (short) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into sbyte. 'A' (65) minus 1.5f = 63.5 truncates to 63.
		/// </summary>
		internal override void Op( char[] col1 , float[] col2 , sbyte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				float c2Val = b2 ? _columns[ 1 ].NullValue.floatValue : 0;
				sbyte cresVal = _resultColumn.NullValue.sbyteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (sbyte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into byte. 'A' (65) minus 65.5f = -0.5 truncates toward zero to 0, not -1.
		/// </summary>
		internal override void Op( char[] col1 , float[] col2 , byte[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				float c2Val = b2 ? _columns[ 1 ].NullValue.floatValue : 0;
				byte cresVal = _resultColumn.NullValue.byteValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (byte) (col1[ i ] - col2[ i ]);
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (byte) (col1[ i ] - col2[ i ]);
			}
		}

		/// <summary>
		/// Into char. The float difference is truncated into ushort and then reinterpreted as a
		/// code unit, by the same route as the double-operand overload.
		/// </summary>
		internal override void Op( char[] col1 , float[] col2 , char[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				float c2Val = b2 ? _columns[ 1 ].NullValue.floatValue : 0;
				char cresVal = _resultColumn.NullValue.charValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = (char) ((ushort) (col1[ i ] - col2[ i ]));
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = (char) ((ushort) (col1[ i ] - col2[ i ]));
			}
		}

		/// <summary>
		/// Into double. Unlike the other double-result overloads there is no cast before
		/// subtracting, so the subtraction is typed as float and is widened to double only on
		/// assignment.
		/// </summary>
		internal override void Op( char[] col1 , float[] col2 , double[] res , int
count )
		{
			if ( _allowNull )
			{
				bool b1 = _columns[ 0 ].AllowNull;
				bool b2 = _columns[ 1 ].AllowNull;
				char c1Val = b1 ? _columns[ 0 ].NullValue.charValue : (char) 0;
				float c2Val = b2 ? _columns[ 1 ].NullValue.floatValue : 0;
				double cresVal = _resultColumn.NullValue.doubleValue;
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				{
					// No explicit cast is needed here because float converts to double implicitly.
					if ( ( b1 && c1Val == col1[ i ] ) || ( b2 && c2Val == col2[ i ] ) )
					res[ i ] = cresVal;
					else res[ i ] = col1[ i ] - col2[ i ];
				}
			}
			else
			{
				for ( int i = 0 ; i < count && ! _cancelled ; i ++ )
				res[ i ] = col1[ i ] - col2[ i ];
			}
		}
	}
}
