/*
 * Multiplies two columns element by element into a result array, with one Op overload for each
 * pairing of an sbyte first column with a second column of short, sbyte, byte, char or double. The
 * integer and char pairings write to long, int, short, sbyte, byte, char, double, float or decimal
 * results, and the double pairing writes only to integer or char results. Each overload reads
 * state inherited from BinaryOperation: the _allowNull switch, the two input column descriptors in
 * _columns, the _resultColumn descriptor and the _cancelled flag. The column null settings and the
 * result column must be in place before Op is called. When _allowNull is set, a row whose operand
 * equals its column's null marker gets the result column's null marker instead of a product.
 * Otherwise every row is multiplied.
 */
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class MultiplyBinary : BinaryOperation
	{
		#region Methods overrides

		/// <summary>
		/// Fills res[0..count-1] with col1[i] * col2[i]; col1, col2 and res must each hold at least
		/// count elements. Both operands are promoted to int before multiplying, and the largest
		/// magnitude here is 128 * 32768 = 4194304, so the int product cannot overflow and widens
		/// to long without loss. For example, -5 * 300 gives -1500.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
		{
			// _allowNull is the operation-wide switch. When it is false, the plain loop below runs
			// and no row is compared against any null marker.
			if (_allowNull)
			{
				// The per-column flags are read once into locals, so the loop does not query the
				// column descriptors on every row.
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				// A column that disallows nulls gets a marker of 0, but that marker is never
				// consulted because the row test checks allows1 or allows2 first. A real 0 in such
				// a column is therefore multiplied normally rather than treated as null.
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullCol2 = (allows2) ? _columns[1].NullValue.shortValue : (short)0;
				// The result marker is read once before the loop, from the NullValue member that
				// matches the result array's element type.
				long resultNullValue = _resultColumn.NullValue.longValue;
				// _cancelled is tested before every row. If it turns true partway through, the
				// loop stops and res keeps its earlier contents from that index on. A count of 0
				// writes nothing.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Either operand being null makes the whole row null. If column 1's marker is
					// -128 and col1[i] is -128, resultNullValue is written whatever col2[i] holds.
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				// Without null handling, values that happen to equal a column's marker are
				// multiplied like any other value.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The promoted int product goes straight into the int result with no cast. Its magnitude
		/// stays at or below 4194304, so it never wraps.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullCol2 = (allows2) ? _columns[1].NullValue.shortValue : (short)0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The narrowing cast keeps the low 16 bits of the int product under unchecked arithmetic.
		/// For example, 100 * 400 = 40000 is stored as 40000 - 65536 = -25536.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullCol2 = (allows2) ? _columns[1].NullValue.shortValue : (short)0;
				// The result marker has the result array's type (short here), so it is taken from
				// shortValue rather than from either input column's type.
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// Casting to sbyte keeps only the low 8 bits. For example, 10 * 20 = 200 is stored as 200
		/// - 256 = -56 under unchecked arithmetic.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullCol2 = (allows2) ? _columns[1].NullValue.shortValue : (short)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// A negative product wraps into byte range. For example, -3 * 5 = -15 is stored as 256 -
		/// 15 = 241 under unchecked arithmetic.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullCol2 = (allows2) ? _columns[1].NullValue.shortValue : (short)0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The int product is reinterpreted as a UTF-16 code unit. For example, -2 * 3 = -6 becomes
		/// 65530 under unchecked arithmetic.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullCol2 = (allows2) ? _columns[1].NullValue.shortValue : (short)0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The multiplication is done in int and then converted implicitly to double, which is
		/// exact for every possible product here.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullCol2 = (allows2) ? _columns[1].NullValue.shortValue : (short)0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The product is converted implicitly from int to float. Its magnitude stays at or below
		/// 4194304, below 2^24, so the float value is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullCol2 = (allows2) ? _columns[1].NullValue.shortValue : (short)0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The product is formed in int first and only then converted to decimal, which is exact.
		/// The decimal cast changes the storage type, not the precision of the multiplication.
		/// </summary>
		internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				short nullCol2 = (allows2) ? _columns[1].NullValue.shortValue : (short)0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// With two sbyte columns the product runs from -128 * 127 = -16256 to -128 * -128 = 16384,
		/// so both the int and the long result hold it exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// Each column keeps its own marker, so a column-1 marker of -1 and a column-2
				// marker of 0 are tested independently per row.
				sbyte nullCol2 = (allows2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The int result receives the promoted product directly, which always lies within
		/// -16256..16384.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullCol2 = (allows2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// For sbyte × sbyte the product range -16256..16384 fits inside short, so this cast never
		/// wraps.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullCol2 = (allows2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The product can exceed sbyte range and keeps only its low 8 bits. For example, -128 *
		/// -128 = 16384 (0x4000) is stored as 0.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullCol2 = (allows2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// Wrapping to byte also happens for positive products. For example, 16 * 16 = 256 is
		/// stored as 0.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullCol2 = (allows2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// Negative products map to the top of the char range. For example, -1 * 1 = -1 becomes
		/// 65535 under unchecked arithmetic.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullCol2 = (allows2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The int product is converted exactly to double. No rounding happens in this pairing.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullCol2 = (allows2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// Every sbyte × sbyte product stays at or below 16384 in magnitude and is exactly
		/// representable as float.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullCol2 = (allows2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The decimal result equals the int product exactly. For example, -128 * 127 stores
		/// -16256m.
		/// </summary>
		internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				sbyte nullCol2 = (allows2) ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// With an unsigned byte second column the product spans -128 * 255 = -32640 to 127 * 255 =
		/// 32385, well inside int, so widening to long is lossless.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The byte marker is compared with col2[i] after both are promoted to int, so
				// marker 255 matches only stored 255.
				byte nullCol2 = (allows2) ? _columns[1].NullValue.byteValue : (byte)0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The promoted product fits int directly for every sbyte × byte pair.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullCol2 = (allows2) ? _columns[1].NullValue.byteValue : (byte)0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The range -32640..32385 lies within short's -32768..32767, so this cast never changes
		/// the value for sbyte × byte.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullCol2 = (allows2) ? _columns[1].NullValue.byteValue : (byte)0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// sbyte narrowing wraps here. For example, 2 * 100 = 200 is stored as -56 under unchecked
		/// arithmetic.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullCol2 = (allows2) ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// A negative product keeps its low 8 bits. For example, -1 * 255 = -255 is stored as 1
		/// under unchecked arithmetic.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullCol2 = (allows2) ? _columns[1].NullValue.byteValue : (byte)0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// Casting to char takes the low 16 bits. For example, -128 * 255 = -32640 becomes 32896.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullCol2 = (allows2) ? _columns[1].NullValue.byteValue : (byte)0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The int product converts to double exactly; for example, -7 * 9 stores -63.0.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullCol2 = (allows2) ? _columns[1].NullValue.byteValue : (byte)0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// All sbyte × byte products are below 2^24 in magnitude, so the float result is exact.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullCol2 = (allows2) ? _columns[1].NullValue.byteValue : (byte)0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The int product becomes decimal with no rounding.
		/// </summary>
		internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				byte nullCol2 = (allows2) ? _columns[1].NullValue.byteValue : (byte)0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The char operand is promoted to its UTF-16 code (0..65535), so the product spans
		/// -8388480..8322945. That fits int and widens losslessly to long.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The char marker defaults to (char)0 only to satisfy the declaration; it takes
				// part in the test only when column 2 allows nulls.
				char nullCol2 = (allows2) ? _columns[1].NullValue.charValue : (char)0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The int product is stored as is; its largest magnitude, 8388480, is far below int's
		/// limit.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullCol2 = (allows2) ? _columns[1].NullValue.charValue : (char)0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// char codes can push the product past short range. For example, 127 * 300 = 38100 is
		/// stored as 38100 - 65536 = -27436 under unchecked arithmetic.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullCol2 = (allows2) ? _columns[1].NullValue.charValue : (char)0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// Only the low 8 bits survive the sbyte cast. For example, 2 * 65 = 130 is stored as -126.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullCol2 = (allows2) ? _columns[1].NullValue.charValue : (char)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The byte cast keeps the low 8 bits. For example, 1 * 256 = 256 is stored as 0 and -1 * 1
		/// = -1 as 255.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullCol2 = (allows2) ? _columns[1].NullValue.charValue : (char)0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The product becomes a char code. For example, 3 * 65 = 195 is stored as code 195, and
		/// negative products wrap to the top of the range.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullCol2 = (allows2) ? _columns[1].NullValue.charValue : (char)0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The int product is converted to double exactly.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullCol2 = (allows2) ? _columns[1].NullValue.charValue : (char)0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The largest magnitude, 128 * 65535 = 8388480, is below 2^24 = 16777216, so every product
		/// is exact in float.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullCol2 = (allows2) ? _columns[1].NullValue.charValue : (char)0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = col1[i] * col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}
		
		/// <summary>
		/// The product is computed in int, then converted exactly to decimal.
		/// </summary>
		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				char nullCol2 = (allows2) ? _columns[1].NullValue.charValue : (char)0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// Here col1[i] is converted to double, so the product is a double. The explicit cast to
		/// long then truncates toward zero. For example, 3 * 2.5 = 7.5 stores 7, and -3 * 2.5 =
		/// -7.5 stores -7.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The double marker is matched by exact equality, so 1.0 matches only a stored
				// 1.0. A NaN marker compares unequal to every value, including NaN.
				double nullCol2 = (allows2) ? _columns[1].NullValue.doubleValue : (double)0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (long)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// For in-range products the int cast drops the fraction toward zero. For example, -4 * 0.6
		/// = -2.4 stores -2.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullCol2 = (allows2) ? _columns[1].NullValue.doubleValue : (double)0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The short cast truncates the double product toward zero. For example, 5 * 3.9 = 19.5
		/// stores 19.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullCol2 = (allows2) ? _columns[1].NullValue.doubleValue : (double)0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The fractional part is dropped before storing as sbyte. For example, 10 * 1.25 = 12.5
		/// stores 12.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullCol2 = (allows2) ? _columns[1].NullValue.doubleValue : (double)0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// A byte result takes the truncated value of an in-range product. For example, 2 * 100.9 =
		/// 201.8 stores 201.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullCol2 = (allows2) ? _columns[1].NullValue.doubleValue : (double)0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}
		
		/// <summary>
		/// The truncated product is stored as a char code. For example, 1 * 65.7 stores code 65.
		/// </summary>
		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var allows1 = _columns[0].AllowNull;
				var allows2 = _columns[1].AllowNull;
				
				sbyte nullCol1 = (allows1) ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				double nullCol2 = (allows2) ? _columns[1].NullValue.doubleValue : (double)0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((allows1 && nullCol1 == col1[i]) ||
						(allows2 && nullCol2 == col2[i]))
					{
						res[i] = resultNullValue;
					}
					else
					{
						//perform normal operation
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}
		
		#endregion
	}
}
