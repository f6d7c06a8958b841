/*
 * Subtracts an amount of a chosen date part from tick-based date values, row by row, writing to a
 * result array of longs. Each Op overload takes the date column as longs and the amount column as
 * one numeric type, so the caller picks the overload that matches the second column's storage.
 * Parts at or above Parts.Day subtract a fixed tick count per unit taken from the inherited
 * TicksPerPart table. Lower parts step back in whole months through DateTimePart.AddMonths. When
 * _allowNull is set, a row whose input matches its column's null sentinel gets the result column's
 * null sentinel instead.
 */
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation( Exclude = true, ApplyToMembers = true )]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DateTimeSubtract : DateTimeOperation
	{
		/// <summary>
		/// Binds both input columns, the part and the result column through the base constructor;
		/// _columns[0] and _columns[1] later supply the null sentinels that Op compares against.
		/// </summary>
		public DateTimeSubtract( ColumnImpl column1, ColumnImpl column2, Parts part, string resultColumn ) : base( column1, column2, part, resultColumn )
		{
			_name = "DateTimeSubtract";
		}

		/// <summary>
		/// Builds the operation from the part alone, with no columns passed to the base.
		/// </summary>
		public DateTimeSubtract( Parts part )
			: base( part )
		{
			_name = "DateTimeSubtract";
		}

		/// <summary>
		/// Both inputs are longs; the amount is narrowed to int only on the month path, where the
		/// (int) cast keeps just its low 32 bits.
		/// </summary>
		internal override void Op( long[] col1, long[] col2, long[] res, int count )
		{
			// Relies on the Parts enum order: every value from Day upward has a fixed length in
			// ticks, while the values below it are calendar units handled as months.
			if ( _part >= Parts.Day )
			{
				// The table is indexed by the enum's numeric value, so it must have an entry for
				// every part at or above Day.
				long ticksPerPart = TicksPerPart[ ( int ) _part ];
				// Sentinels are read once before the loop rather than per row; each comparison is
				// also guarded by the column's AllowNull flag, so the placeholder 0 used for a
				// non-nullable column never marks a real zero as null.
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					long c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.longValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						// One null input is enough to make the row null; otherwise, with a tick
						// length L and an amount of 3, the row becomes col1 - 3L.
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
				else
				{
					// Without null support every row is computed directly, with no sentinel
					// checks.
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
			}
			else
			{
				// Month steps by 1; any other part below Day is counted as 12 months. For example,
				// an amount of 2 becomes AddMonths(date, -2) for Month and AddMonths(date, -24)
				// otherwise.
				int monthPerPart = ( _part == Parts.Month ) ? 1 : 12;

				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					long c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.longValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						// Negating the amount turns AddMonths into a subtraction; the product is
						// int arithmetic, so amount times monthPerPart must fit in an int.
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = DateTimePart.AddMonths( col1[ i ], -( int ) col2[ i ] * monthPerPart );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = DateTimePart.AddMonths( col1[ i ], -( int ) col2[ i ] * monthPerPart );
					}
				}
			}
		}

		/// <summary>
		/// Same flow as the long overload, but the amount is already an int, so the month path
		/// needs no cast and the sentinel is read as intValue.
		/// </summary>
		internal override void Op( long[] col1, int[] col2, long[] res, int count )
		{
			if ( _part >= Parts.Day )
			{
				long ticksPerPart = TicksPerPart[ ( int ) _part ];
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					int c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.intValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						// The int sentinel is compared against int cells; the tick product is
						// still computed in long because ticksPerPart is long.
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
			}
			else
			{
				// Same month mapping: 1 for Month, 12 for every other part below Day.
				int monthPerPart = ( _part == Parts.Month ) ? 1 : 12;

				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					int c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.intValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
			}
		}

		/// <summary>
		/// Short amounts are promoted to long for the tick product and to int for the month count,
		/// so neither path narrows them.
		/// </summary>
		internal override void Op( long[] col1, short[] col2, long[] res, int count )
		{
			if ( _part >= Parts.Day )
			{
				long ticksPerPart = TicksPerPart[ ( int ) _part ];
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					// The explicit short cast is needed because the conditional otherwise yields
					// an int literal that cannot be assigned to a short.
					short c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.shortValue : ( short ) 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
			}
			else
			{
				int monthPerPart = ( _part == Parts.Month ) ? 1 : 12;

				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					short c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.shortValue : ( short ) 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
			}
		}

		/// <summary>
		/// The sbyte overload follows the same two paths; amounts range from -128 to 127, and
		/// negative amounts move the date forward.
		/// </summary>
		internal override void Op( long[] col1, sbyte[] col2, long[] res, int count )
		{
			if ( _part >= Parts.Day )
			{
				long ticksPerPart = TicksPerPart[ ( int ) _part ];
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					// The sentinel is read as sbyteValue to match the cell type of the second
					// column.
					sbyte c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.sbyteValue : ( sbyte ) 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
			}
			else
			{
				int monthPerPart = ( _part == Parts.Month ) ? 1 : 12;

				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					sbyte c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.sbyteValue : ( sbyte ) 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
			}
		}

		/// <summary>
		/// Byte amounts are unsigned, 0 to 255, so this overload only ever moves dates backward or
		/// leaves them unchanged.
		/// </summary>
		internal override void Op( long[] col1, byte[] col2, long[] res, int count )
		{
			if ( _part >= Parts.Day )
			{
				long ticksPerPart = TicksPerPart[ ( int ) _part ];
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					// Compared as a byte so the equality test matches cell values exactly.
					byte c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.byteValue : ( byte ) 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
			}
			else
			{
				int monthPerPart = ( _part == Parts.Month ) ? 1 : 12;

				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					byte c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.byteValue : ( byte ) 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
			}
		}

		/// <summary>
		/// Char cells are used by their numeric code: a value of 'A' counts as 65 units.
		/// </summary>
		internal override void Op( long[] col1, char[] col2, long[] res, int count )
		{
			if ( _part >= Parts.Day )
			{
				long ticksPerPart = TicksPerPart[ ( int ) _part ];
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					// The char sentinel comes from charValue; a non-nullable column keeps (char)0,
					// which is never consulted.
					char c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.charValue : ( char ) 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = col1[ i ] - ticksPerPart * col2[ i ];
					}
				}
			}
			else
			{
				int monthPerPart = ( _part == Parts.Month ) ? 1 : 12;

				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					char c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.charValue : ( char ) 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = DateTimePart.AddMonths( col1[ i ], -col2[ i ] * monthPerPart );
					}
				}
			}
		}

		/// <summary>
		/// Double amounts allow fractional units on the tick path: col1 is converted to double, the
		/// difference is formed there, and the result is truncated to long.
		/// </summary>
		internal override void Op( long[] col1, double[] col2, long[] res, int count )
		{
			if ( _part >= Parts.Day )
			{
				long ticksPerPart = TicksPerPart[ ( int ) _part ];
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					// The double sentinel is matched by exact equality with each cell.
					double c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.doubleValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = ( long ) ( col1[ i ] - ticksPerPart * col2[ i ] );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						// Because the whole expression is computed in double, very large tick
						// values can lose low-order digits before the cast back to long.
						res[ i ] = ( long ) ( col1[ i ] - ticksPerPart * col2[ i ] );
					}
				}
			}
			else
			{
				int monthPerPart = ( _part == Parts.Month ) ? 1 : 12;

				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					double c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.doubleValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						// On the month path the amount is truncated toward zero first, so 2.7
						// becomes 2 months and -1.5 becomes -1 before the sign flip.
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = DateTimePart.AddMonths( col1[ i ], -( int ) col2[ i ] * monthPerPart );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = DateTimePart.AddMonths( col1[ i ], -( int ) col2[ i ] * monthPerPart );
					}
				}
			}
		}

		/// <summary>
		/// The float overload widens each amount to double before multiplying, then truncates only
		/// the product to long, so col1 itself is subtracted exactly.
		/// </summary>
		internal override void Op( long[] col1, float[] col2, long[] res, int count )
		{
			if ( _part >= Parts.Day )
			{
				long ticksPerPart = TicksPerPart[ ( int ) _part ];
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					float c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.floatValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = col1[ i ] - ( long ) ( ticksPerPart * ( double ) col2[ i ] );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						// For example, an amount of 0.5 with a tick length L subtracts the
						// truncated value of 0.5L from the date.
						res[ i ] = col1[ i ] - ( long ) ( ticksPerPart * ( double ) col2[ i ] );
					}
				}
			}
			else
			{
				int monthPerPart = ( _part == Parts.Month ) ? 1 : 12;
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					float c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.floatValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						// Month counts again use the truncated integer part of the float amount.
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = DateTimePart.AddMonths( col1[ i ], -( int ) col2[ i ] * monthPerPart );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = DateTimePart.AddMonths( col1[ i ], -( int ) col2[ i ] * monthPerPart );
					}
				}
			}
		}

		/// <summary>
		/// Decimal amounts keep fractional units exact on the tick path: the product and difference
		/// are computed in decimal, then converted to long.
		/// </summary>
		internal override void Op( long[] col1, decimal[] col2, long[] res, int count )
		{
			if ( _part >= Parts.Day )
			{
				long ticksPerPart = TicksPerPart[ ( int ) _part ];
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					// The decimal sentinel is compared by value, so trailing zeros in the scale do
					// not affect the match.
					decimal c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.decimalValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = ( long ) ( col1[ i ] - ticksPerPart * ( decimal ) col2[ i ] );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						// The conversion to long drops any fractional tick left after subtraction.
						res[ i ] = ( long ) ( col1[ i ] - ticksPerPart * ( decimal ) col2[ i ] );
					}
				}
			}
			else
			{
				int monthPerPart = ( _part == Parts.Month ) ? 1 : 12;
				if ( _allowNull )
				{
					bool allowNull1 = _columns[ 0 ].AllowNull;
					bool allowNull2 = _columns[ 1 ].AllowNull;
					long c1 = ( allowNull1 ) ? _columns[ 0 ].NullValue.longValue : 0;
					decimal c2 = ( allowNull2 ) ? _columns[ 1 ].NullValue.decimalValue : 0;
					long rn = _resultColumn.NullValue.longValue;

					for ( int i = 0; i < count; i++ )
					{
						// The explicit (int) conversion of the decimal truncates the fraction, so
						// 1.9 years steps back 12 months, not 24.
						if ( ( allowNull1 && c1 == col1[ i ] ) || ( allowNull2 && c2 == col2[ i ] ) )
							res[ i ] = rn;
						else
							res[ i ] = DateTimePart.AddMonths( col1[ i ], -( int ) col2[ i ] * monthPerPart );
					}
				}
				else
				{
					for ( int i = 0; i < count; i++ )
					{
						res[ i ] = DateTimePart.AddMonths( col1[ i ], -( int ) col2[ i ] * monthPerPart );
					}
				}
			}
		}
	}
}
