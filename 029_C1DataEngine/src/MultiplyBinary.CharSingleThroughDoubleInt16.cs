/*
 * Multiplies two value columns row by row, writing each product into a result array of a chosen
 * element type; the overload is picked by the static types of the three arrays. The overloads here
 * cover char by float, char by decimal, and double by long, int or short, into integer, char,
 * floating and decimal results. Every overload follows the same path. When _allowNull is set, it
 * reads each input column's null flag and marker value from _columns[0] and _columns[1], and the
 * result marker from _resultColumn, once before the loop. Any row whose enabled operand equals its
 * marker gets the result marker instead of a product. Otherwise it runs a plain loop with no
 * checks.
 */
namespace C1.DataEngine
{
	#region MultiplyBinary Operation Class
	[System.Reflection.Obfuscation( Exclude = true, ApplyToMembers = true )]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MultiplyBinary : BinaryOperation
	{
		#region Binary Calculation Methods

		#region char*?
		/// <summary>
		/// The char widens to float, the product is a float, and the short cast truncates toward
		/// zero. For example, 'A' (65) times 1.5f is 97.5f, stored as 97. Under C#'s unchecked
		/// conversion rules, a float outside the short range, or NaN, converts to an unspecified
		/// value.
		/// </summary>
		internal override void Op( char[] col1, float[] col2, short[] res, int count )
		{
			// When _allowNull is false the else branch runs a loop with no marker checks, so rows
			// holding marker values are multiplied like any other number.
			if ( _allowNull )
			{
				// The per-column flags are read once, before the loop. If a column's flag is off,
				// that column never makes a row null, even when its values equal its marker.
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				// The 0 placeholder for a column without nulls is never compared, because the &&
				// in the loop short-circuits on the false flag.
				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				float nullvalue2 = n2 ? _columns[ 1 ].NullValue.floatValue : ( float )0;
				// Null rows get the result column's marker, so that marker must be readable
				// through the field matching res's element type, here shortValue.
				short result_null = _resultColumn.NullValue.shortValue;

				for ( int i = 0; i < count; i++ )
				{
					// A row is null when either enabled operand equals its marker. Float equality
					// is exact, so a NaN marker never matches any row, since NaN compares unequal
					// to everything.
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( short )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				// Only the first count entries are touched, and a count of zero or less writes
				// nothing. An input or result array shorter than count throws
				// IndexOutOfRangeException partway, leaving the earlier entries already written.
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( short )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// Same float product, truncated to sbyte. For example, 'A' times -1.5f is -97.5f, stored
		/// as -97. Products beyond -128..127 convert to an unspecified value when unchecked.
		/// </summary>
		internal override void Op( char[] col1, float[] col2, sbyte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				float nullvalue2 = n2 ? _columns[ 1 ].NullValue.floatValue : ( float )0;
				sbyte result_null = _resultColumn.NullValue.sbyteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( sbyte )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( sbyte )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// Truncated to byte. For example, 'A' times 2.5f is 162.5f, stored as 162. Negative
		/// products and products above 255 have no specified result under unchecked conversion.
		/// </summary>
		internal override void Op( char[] col1, float[] col2, byte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				float nullvalue2 = n2 ? _columns[ 1 ].NullValue.floatValue : ( float )0;
				byte result_null = _resultColumn.NullValue.byteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( byte )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( byte )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The truncated product becomes a UTF-16 code unit. For example, 'A' times 0.5f is 32.5f,
		/// stored as 32, the space character.
		/// </summary>
		internal override void Op( char[] col1, float[] col2, char[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				float nullvalue2 = n2 ? _columns[ 1 ].NullValue.floatValue : ( float )0;
				char result_null = _resultColumn.NullValue.charValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( char )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( char )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The product is computed in float and only then widened, so the double result carries no
		/// more precision than a float multiplication gives.
		/// </summary>
		internal override void Op( char[] col1, float[] col2, double[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				float nullvalue2 = n2 ? _columns[ 1 ].NullValue.floatValue : ( float )0;
				// Here the marker is read through doubleValue, matching the double result array.
				double result_null = _resultColumn.NullValue.doubleValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( double )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( double )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// Both loops give the same float product. The explicit casts in the null branch match the
		/// implicit char-to-float promotion that the else branch relies on.
		/// </summary>
		internal override void Op( char[] col1, float[] col2, float[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				float nullvalue2 = n2 ? _columns[ 1 ].NullValue.floatValue : ( float )0;
				float result_null = _resultColumn.NullValue.floatValue;

				for ( int i = 0; i < count; i++ )
				{
					// No narrowing happens on this path; the float product is stored as is,
					// including infinity when a large float operand overflows.
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( float )( ( float )col1[ i ] * ( float )col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( float )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The float product is converted to decimal. That conversion throws OverflowException for
		/// NaN, infinity or magnitudes beyond decimal's range, which stops the loop with only the
		/// earlier rows written.
		/// </summary>
		internal override void Op( char[] col1, float[] col2, decimal[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				float nullvalue2 = n2 ? _columns[ 1 ].NullValue.floatValue : ( float )0;
				decimal result_null = _resultColumn.NullValue.decimalValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( decimal )( float )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( decimal )( float )( col1[ i ] * col2[ i ] );
			}
		}
		#endregion

		#region char*decimal
		/// <summary>
		/// The decimal operand is converted to char before multiplying. This drops its fractional
		/// part and throws OverflowException for values below 0 or above 65535. The two chars then
		/// multiply in int arithmetic. For example, 'A' times 2.9m becomes 65 times 2, which is
		/// 130. The product is formed as an int and widened to long only afterward.
		/// </summary>
		internal override void Op( char[] col1, decimal[] col2, long[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				// The decimal marker is compared with the raw decimal value before any truncation.
				// A marker of 2m therefore matches 2m but not 2.5m, even though both truncate to
				// 2.
				decimal nullvalue2 = n2 ? _columns[ 1 ].NullValue.decimalValue : ( decimal )0;
				long result_null = _resultColumn.NullValue.longValue;

				for ( int i = 0; i < count; i++ )
				{
					// The marker test runs before the char conversion, so rows recognised as null
					// never reach that conversion and cannot throw there.
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = col1[ i ] * ( char )col2[ i ];
				}
			}
			else
			{
				// Without null handling, every row goes through the decimal-to-char conversion, so
				// a single negative or too-large decimal throws and ends the loop.
				for ( int i = 0; i < count; i++ )
					res[ i ] = col1[ i ] * ( char )col2[ i ];
			}
		}
		/// <summary>
		/// Same int computation, stored directly. For example, 300 times 10.7m becomes 300 times
		/// 10, which is 3000.
		/// </summary>
		internal override void Op( char[] col1, decimal[] col2, int[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				decimal nullvalue2 = n2 ? _columns[ 1 ].NullValue.decimalValue : ( decimal )0;
				int result_null = _resultColumn.NullValue.intValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = col1[ i ] * ( char )col2[ i ];
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = col1[ i ] * ( char )col2[ i ];
			}
		}
		/// <summary>
		/// The int product is narrowed to short. In an unchecked context this keeps the low 16
		/// bits: 200 times 200m is 40000, stored as -25536.
		/// </summary>
		internal override void Op( char[] col1, decimal[] col2, short[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				decimal nullvalue2 = n2 ? _columns[ 1 ].NullValue.decimalValue : ( decimal )0;
				short result_null = _resultColumn.NullValue.shortValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( short )( col1[ i ] * ( char )col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( short )( col1[ i ] * ( char )col2[ i ] );
			}
		}
		/// <summary>
		/// Narrowed to sbyte by keeping the low 8 bits when unchecked. For example, 'A' times 2m is
		/// 130, stored as -126.
		/// </summary>
		internal override void Op( char[] col1, decimal[] col2, sbyte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				decimal nullvalue2 = n2 ? _columns[ 1 ].NullValue.decimalValue : ( decimal )0;
				sbyte result_null = _resultColumn.NullValue.sbyteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( sbyte )( col1[ i ] * ( char )col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( sbyte )( col1[ i ] * ( char )col2[ i ] );
			}
		}
		/// <summary>
		/// Narrowed to byte by keeping the low 8 bits when unchecked. For example, 'A' times 4m is
		/// 260, stored as 4.
		/// </summary>
		internal override void Op( char[] col1, decimal[] col2, byte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				decimal nullvalue2 = n2 ? _columns[ 1 ].NullValue.decimalValue : ( decimal )0;
				byte result_null = _resultColumn.NullValue.byteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( byte )( col1[ i ] * ( char )col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( byte )( col1[ i ] * ( char )col2[ i ] );
			}
		}
		/// <summary>
		/// The int product becomes a char code unit. For example, 'A' times 2m is 130, giving
		/// U+0082. Products above 65535 keep only their low 16 bits when unchecked.
		/// </summary>
		internal override void Op( char[] col1, decimal[] col2, char[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				decimal nullvalue2 = n2 ? _columns[ 1 ].NullValue.decimalValue : ( decimal )0;
				char result_null = _resultColumn.NullValue.charValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( char )( col1[ i ] * ( char )col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( char )( col1[ i ] * ( char )col2[ i ] );
			}
		}
		/// <summary>
		/// The int product widens to double exactly, since every int value is representable as a
		/// double.
		/// </summary>
		internal override void Op( char[] col1, decimal[] col2, double[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				decimal nullvalue2 = n2 ? _columns[ 1 ].NullValue.decimalValue : ( decimal )0;
				double result_null = _resultColumn.NullValue.doubleValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( double )( col1[ i ] * ( char )col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( double )( col1[ i ] * ( char )col2[ i ] );
			}
		}
		/// <summary>
		/// Int products above 2^24 may round when stored as float. For example, 4097 times 4097m is
		/// 16785409, stored as 16785408.
		/// </summary>
		internal override void Op( char[] col1, decimal[] col2, float[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				decimal nullvalue2 = n2 ? _columns[ 1 ].NullValue.decimalValue : ( decimal )0;
				float result_null = _resultColumn.NullValue.floatValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( float )( col1[ i ] * ( char )col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( float )( col1[ i ] * ( char )col2[ i ] );
			}
		}
		/// <summary>
		/// Converting the int product to decimal is exact, but the decimal operand's fraction was
		/// already lost. For example, 3 times 1.5m gives 3, not 4.5.
		/// </summary>
		internal override void Op( char[] col1, decimal[] col2, decimal[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				char nullvalue1 = n1 ? _columns[ 0 ].NullValue.charValue : ( char )0;
				decimal nullvalue2 = n2 ? _columns[ 1 ].NullValue.decimalValue : ( decimal )0;
				decimal result_null = _resultColumn.NullValue.decimalValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( decimal )( col1[ i ] * ( char )col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( decimal )( col1[ i ] * ( char )col2[ i ] );
			}
		}
		#endregion

		#region double*?
		/// <summary>
		/// The long widens to double, and values beyond 2^53 may round in that step. The double
		/// product is truncated toward zero: 2.5 times 3 is 7.5, stored as 7, and -2.5 times 3 is
		/// stored as -7. NaN or out-of-range products give an unspecified value when unchecked.
		/// </summary>
		internal override void Op( double[] col1, long[] col2, long[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				// The double marker is matched by exact equality, so a value that differs from it
				// in the last bit is treated as an ordinary number.
				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				long nullvalue2 = n2 ? _columns[ 1 ].NullValue.longValue : ( long )0;
				long result_null = _resultColumn.NullValue.longValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( long )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( long )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The long still converts to double before multiplying. For example, 1.9 times 2 is 3.8,
		/// stored as 3.
		/// </summary>
		internal override void Op( double[] col1, long[] col2, int[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				long nullvalue2 = n2 ? _columns[ 1 ].NullValue.longValue : ( long )0;
				int result_null = _resultColumn.NullValue.intValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( int )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( int )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// Truncation toward zero applies to negatives too. For example, 0.5 times -7 is -3.5,
		/// stored as -3.
		/// </summary>
		internal override void Op( double[] col1, long[] col2, short[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				long nullvalue2 = n2 ? _columns[ 1 ].NullValue.longValue : ( long )0;
				short result_null = _resultColumn.NullValue.shortValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( short )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( short )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 1.5 times 100 is 150, which is outside the sbyte range, so the stored value
		/// is unspecified when unchecked.
		/// </summary>
		internal override void Op( double[] col1, long[] col2, sbyte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				long nullvalue2 = n2 ? _columns[ 1 ].NullValue.longValue : ( long )0;
				sbyte result_null = _resultColumn.NullValue.sbyteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( sbyte )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( sbyte )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 2.75 times 10 is 27.5, stored as 27.
		/// </summary>
		internal override void Op( double[] col1, long[] col2, byte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				long nullvalue2 = n2 ? _columns[ 1 ].NullValue.longValue : ( long )0;
				byte result_null = _resultColumn.NullValue.byteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( byte )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( byte )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The truncated product becomes a char code unit. For example, 32.6 times 2 is 65.2,
		/// stored as 65, which is 'A'.
		/// </summary>
		internal override void Op( double[] col1, long[] col2, char[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				long nullvalue2 = n2 ? _columns[ 1 ].NullValue.longValue : ( long )0;
				char result_null = _resultColumn.NullValue.charValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( char )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( char )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The only conversion is long to double before multiplying, so the stored value is the
		/// double product itself.
		/// </summary>
		internal override void Op( double[] col1, long[] col2, double[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				long nullvalue2 = n2 ? _columns[ 1 ].NullValue.longValue : ( long )0;
				double result_null = _resultColumn.NullValue.doubleValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( double )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( double )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// Narrowing the double product to float rounds to the nearest float, and magnitudes beyond
		/// float's range become infinity rather than throwing.
		/// </summary>
		internal override void Op( double[] col1, long[] col2, float[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				long nullvalue2 = n2 ? _columns[ 1 ].NullValue.longValue : ( long )0;
				float result_null = _resultColumn.NullValue.floatValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( float )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( float )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// As in the char-by-float decimal overload, the double-to-decimal conversion throws
		/// OverflowException for NaN, infinity or out-of-range magnitudes, and very small products
		/// become 0.
		/// </summary>
		internal override void Op( double[] col1, long[] col2, decimal[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				long nullvalue2 = n2 ? _columns[ 1 ].NullValue.longValue : ( long )0;
				decimal result_null = _resultColumn.NullValue.decimalValue;

				for ( int i = 0; i < count; i++ )
				{
					// Null rows take the result marker, so the throwing conversion is reached only
					// for non-null rows.
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( decimal )( double )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( decimal )( double )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The int converts to double exactly, and the long result leaves room for products beyond
		/// int's range. For example, 1e10 times 3 is stored as 30000000000.
		/// </summary>
		internal override void Op( double[] col1, int[] col2, long[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				// The int marker is compared exactly with the int column values, independent of
				// the double side.
				int nullvalue2 = n2 ? _columns[ 1 ].NullValue.intValue : ( int )0;
				long result_null = _resultColumn.NullValue.longValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( long )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( long )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 0.5 times 5 is 2.5, stored as 2.
		/// </summary>
		internal override void Op( double[] col1, int[] col2, int[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				int nullvalue2 = n2 ? _columns[ 1 ].NullValue.intValue : ( int )0;
				int result_null = _resultColumn.NullValue.intValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( int )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( int )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 1.5 times 30000 is 45000, which is outside the short range, so the stored
		/// value is unspecified when unchecked.
		/// </summary>
		internal override void Op( double[] col1, int[] col2, short[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				int nullvalue2 = n2 ? _columns[ 1 ].NullValue.intValue : ( int )0;
				short result_null = _resultColumn.NullValue.shortValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( short )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( short )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, -0.9 times 100 is -90, stored as -90. With binary rounding this may instead
		/// truncate to -89 if the double product falls just short of the exact value.
		/// </summary>
		internal override void Op( double[] col1, int[] col2, sbyte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				int nullvalue2 = n2 ? _columns[ 1 ].NullValue.intValue : ( int )0;
				sbyte result_null = _resultColumn.NullValue.sbyteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( sbyte )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( sbyte )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 0.25 times 1000 is 250, stored as 250, which just fits in a byte.
		/// </summary>
		internal override void Op( double[] col1, int[] col2, byte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				int nullvalue2 = n2 ? _columns[ 1 ].NullValue.intValue : ( int )0;
				byte result_null = _resultColumn.NullValue.byteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( byte )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( byte )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 48.5 times 2 is 97, stored as 97, which is 'a'.
		/// </summary>
		internal override void Op( double[] col1, int[] col2, char[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				int nullvalue2 = n2 ? _columns[ 1 ].NullValue.intValue : ( int )0;
				char result_null = _resultColumn.NullValue.charValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( char )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( char )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The int widens exactly, so the only rounding is in the double multiplication itself.
		/// </summary>
		internal override void Op( double[] col1, int[] col2, double[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				int nullvalue2 = n2 ? _columns[ 1 ].NullValue.intValue : ( int )0;
				double result_null = _resultColumn.NullValue.doubleValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( double )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( double )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 0.1 times 3 is first computed in double and then rounded once more to the
		/// nearest float.
		/// </summary>
		internal override void Op( double[] col1, int[] col2, float[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				int nullvalue2 = n2 ? _columns[ 1 ].NullValue.intValue : ( int )0;
				float result_null = _resultColumn.NullValue.floatValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( float )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( float )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// Throws OverflowException when the double product is NaN, infinite or beyond decimal's
		/// range, stopping the loop at that row.
		/// </summary>
		internal override void Op( double[] col1, int[] col2, decimal[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				int nullvalue2 = n2 ? _columns[ 1 ].NullValue.intValue : ( int )0;
				decimal result_null = _resultColumn.NullValue.decimalValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( decimal )( double )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( decimal )( double )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The short widens exactly to double. For example, 1.5 times 1000 is 1500, stored as 1500.
		/// </summary>
		internal override void Op( double[] col1, short[] col2, long[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				// The short marker is matched exactly against the raw short values before any
				// widening.
				short nullvalue2 = n2 ? _columns[ 1 ].NullValue.shortValue : ( short )0;
				long result_null = _resultColumn.NullValue.longValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( long )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( long )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, -2.5 times 4 is -10, stored as -10. For example, -2.4 times 4 is -9.6,
		/// stored as -9, since truncation goes toward zero.
		/// </summary>
		internal override void Op( double[] col1, short[] col2, int[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				short nullvalue2 = n2 ? _columns[ 1 ].NullValue.shortValue : ( short )0;
				int result_null = _resultColumn.NullValue.intValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( int )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( int )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// Even though both the right operand and the result are short, the product goes through
		/// double. For example, 0.5 times 301 is 150.5, stored as 150.
		/// </summary>
		internal override void Op( double[] col1, short[] col2, short[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				short nullvalue2 = n2 ? _columns[ 1 ].NullValue.shortValue : ( short )0;
				short result_null = _resultColumn.NullValue.shortValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( short )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( short )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 0.5 times 300 is 150, which is outside the sbyte range, so the stored value
		/// is unspecified when unchecked.
		/// </summary>
		internal override void Op( double[] col1, short[] col2, sbyte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				short nullvalue2 = n2 ? _columns[ 1 ].NullValue.shortValue : ( short )0;
				sbyte result_null = _resultColumn.NullValue.sbyteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( sbyte )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( sbyte )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 0.5 times 511 is 255.5, stored as 255.
		/// </summary>
		internal override void Op( double[] col1, short[] col2, byte[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				short nullvalue2 = n2 ? _columns[ 1 ].NullValue.shortValue : ( short )0;
				byte result_null = _resultColumn.NullValue.byteValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( byte )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( byte )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// For example, 0.5 times 130 is 65, stored as 'A'.
		/// </summary>
		internal override void Op( double[] col1, short[] col2, char[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				short nullvalue2 = n2 ? _columns[ 1 ].NullValue.shortValue : ( short )0;
				char result_null = _resultColumn.NullValue.charValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( char )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( char )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The double product is stored directly; NaN and infinity pass through unchanged.
		/// </summary>
		internal override void Op( double[] col1, short[] col2, double[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				short nullvalue2 = n2 ? _columns[ 1 ].NullValue.shortValue : ( short )0;
				double result_null = _resultColumn.NullValue.doubleValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( double )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( double )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The double product is rounded to float, and products beyond float's range become
		/// infinity.
		/// </summary>
		internal override void Op( double[] col1, short[] col2, float[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				short nullvalue2 = n2 ? _columns[ 1 ].NullValue.shortValue : ( short )0;
				float result_null = _resultColumn.NullValue.floatValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( float )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( float )( col1[ i ] * col2[ i ] );
			}
		}
		/// <summary>
		/// The double product is converted to decimal, which throws OverflowException for NaN,
		/// infinity or out-of-range magnitudes. Rows already written stay in res.
		/// </summary>
		internal override void Op( double[] col1, short[] col2, decimal[] res, int count )
		{
			if ( _allowNull )
			{
				bool n1 = _columns[ 0 ].AllowNull;
				bool n2 = _columns[ 1 ].AllowNull;

				double nullvalue1 = n1 ? _columns[ 0 ].NullValue.doubleValue : ( double )0;
				short nullvalue2 = n2 ? _columns[ 1 ].NullValue.shortValue : ( short )0;
				decimal result_null = _resultColumn.NullValue.decimalValue;

				for ( int i = 0; i < count; i++ )
				{
					if ( ( n1 && nullvalue1 == col1[ i ] ) || ( n2 && nullvalue2 == col2[ i ] ) )
						res[ i ] = result_null;
					else
						res[ i ] = ( decimal )( double )( col1[ i ] * col2[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < count; i++ )
					res[ i ] = ( decimal )( double )( col1[ i ] * col2[ i ] );
			}
		}
		#endregion

		#endregion
	}
	#endregion
}
