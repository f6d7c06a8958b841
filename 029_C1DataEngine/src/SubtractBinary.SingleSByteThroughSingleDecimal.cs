/*
 * Computes element-wise differences col1[i] - col2[i] where the left operand is a float column and
 * the right operand is an sbyte, byte, char, double, float or decimal column. Each difference is
 * converted to the element type of the result array. Every Op overload handles one combination of
 * right-operand and result element types, and all of them have the same two-loop shape. When
 * _allowNull is set, an overload reads the null sentinels of _columns[0], _columns[1] and
 * _resultColumn once before its loop. Any row whose left or right value equals its column's
 * sentinel then receives the result sentinel instead of a difference. Only the first count
 * positions of res are written.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Subtraction operator made of typed backends: overloads that take a float left operand, one
	/// per pairing of right operand and result type. None of them holds state of its own. All read
	/// the inherited _allowNull switch and the column descriptors, which must be set before any Op
	/// call.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class SubtractBinary : BinaryOperation
	{
		#region backends: float - sbyte
		/// <summary>
		/// Float minus sbyte into sbyte. The sbyte operand is widened to float, the subtraction is
		/// done in float, and the cast truncates toward zero: 5.5f - (sbyte)-3 = 8.5f is stored as
		/// 8.
		/// </summary>
		internal override void Op(Single[] col1, SByte[] col2, SByte[] res, Int32 count)
		{
			// The null-aware path adds two comparisons per row, so it runs only when the operation
			// allows nulls. Without it, the plain loop below subtracts every row, sentinel values
			// included.
			if (this._allowNull)
			{
				// Each operand column decides separately whether its sentinel means null. These
				// flags gate the comparisons, so the values of a column that disallows nulls are
				// never matched against anything.
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				// For a column that disallows nulls, 0 only gives the local a value. The && in the
				// loop short-circuits before this value is compared, so genuine zeros are still
				// subtracted.
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				SByte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				// The result sentinel is read unconditionally, because a row that is null on
				// either side must be marked in the output.
				SByte resNull = _resultColumn.NullValue.sbyteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					// Exact equality with the sentinel marks a null. With col1Null = -1 and
					// col1[i] = -1f the row is skipped, while -1.0001f is subtracted as data. A
					// NaN sentinel never matches, since NaN compares unequal to everything.
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						// continue keeps the subtraction below from overwriting the sentinel just
						// stored.
						continue;
					}
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				// This path does the same arithmetic with no comparisons. Positions at or beyond
				// count are left untouched, and a count of zero or less writes nothing.
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus sbyte into byte, computed in float and truncated toward zero: 10.9f -
		/// (sbyte)3 = 7.9f is stored as 7.
		/// </summary>
		internal override void Op(Single[] col1, SByte[] col2, Byte[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				SByte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Byte resNull = _resultColumn.NullValue.byteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus sbyte into char. The float difference is truncated to a UTF-16 code unit:
		/// 70.5f - (sbyte)5 = 65.5f is stored as 'A' (65).
		/// </summary>
		internal override void Op(Single[] col1, SByte[] col2, Char[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				SByte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Char resNull = _resultColumn.NullValue.charValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus sbyte into double. The float difference is widened exactly, so it keeps
		/// float rounding: 0.1f - 0 is stored as about 0.100000001490116, not 0.1.
		/// </summary>
		internal override void Op(Single[] col1, SByte[] col2, Double[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				SByte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Double resNull = _resultColumn.NullValue.doubleValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus sbyte into float. The expression is already float, so the cast leaves the
		/// computed difference unchanged.
		/// </summary>
		internal override void Op(Single[] col1, SByte[] col2, Single[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				SByte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Single resNull = _resultColumn.NullValue.floatValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus sbyte into decimal. The float difference is converted to decimal, e.g. 2.5f
		/// - (sbyte)1 = 1.5f gives 1.5m. A NaN or infinite difference, or one beyond decimal's
		/// range, raises OverflowException partway through the loop, leaving earlier rows written.
		/// </summary>
		internal override void Op(Single[] col1, SByte[] col2, Decimal[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				SByte col2Null = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Decimal resNull = _resultColumn.NullValue.decimalValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Decimal)(Single)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Decimal)(Single)(col1[i] - col2[i]);
				}
			}
		}
		#endregion
		
		#region backends: float - byte
		/// <summary>
		/// Float minus byte into long. The byte is widened to float, and the difference is
		/// truncated toward zero: 3.75f - (byte)1 = 2.75f gives 2, and -0.5f - 0 gives 0.
		/// </summary>
		internal override void Op(Single[] col1, Byte[] col2, Int64[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				// The byte sentinel is compared only against the byte column. The float sentinel
				// above is compared only against the float column.
				Byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Int64 resNull = _resultColumn.NullValue.longValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int64)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int64)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus byte into int, truncated toward zero: 100.9f - (byte)200 = -99.1f gives -99.
		/// </summary>
		internal override void Op(Single[] col1, Byte[] col2, Int32[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Int32 resNull = _resultColumn.NullValue.intValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int32)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int32)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus byte into short, truncated toward zero: 1000.5f - (byte)255 = 745.5f gives
		/// 745.
		/// </summary>
		internal override void Op(Single[] col1, Byte[] col2, Int16[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Int16 resNull = _resultColumn.NullValue.shortValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int16)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int16)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus byte into sbyte, truncated toward zero: 12.5f - (byte)20 = -7.5f gives -7.
		/// </summary>
		internal override void Op(Single[] col1, Byte[] col2, SByte[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				SByte resNull = _resultColumn.NullValue.sbyteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus byte into byte. The arithmetic is in float, so there is no byte wraparound
		/// during the subtraction itself: 300.2f - (byte)100 = 200.2f gives 200.
		/// </summary>
		internal override void Op(Single[] col1, Byte[] col2, Byte[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Byte resNull = _resultColumn.NullValue.byteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus byte into char, truncated toward zero: 98.9f - (byte)1 = 97.9f gives 'a'
		/// (97).
		/// </summary>
		internal override void Op(Single[] col1, Byte[] col2, Char[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Char resNull = _resultColumn.NullValue.charValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus byte into double. The float difference is widened exactly, so 1.1f - (byte)1
		/// is stored with float precision, as about 0.100000024, not 0.1.
		/// </summary>
		internal override void Op(Single[] col1, Byte[] col2, Double[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Double resNull = _resultColumn.NullValue.doubleValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus byte into float. Every byte value is exactly representable as a float, so
		/// the only rounding is that of the float subtraction.
		/// </summary>
		internal override void Op(Single[] col1, Byte[] col2, Single[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Single resNull = _resultColumn.NullValue.floatValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus byte into decimal: 2.5f - (byte)1 = 1.5f gives 1.5m. A NaN or infinite
		/// difference raises OverflowException during the conversion.
		/// </summary>
		internal override void Op(Single[] col1, Byte[] col2, Decimal[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Byte col2Null = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Decimal resNull = _resultColumn.NullValue.decimalValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Decimal)(Single)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Decimal)(Single)(col1[i] - col2[i]);
				}
			}
		}
		#endregion
		
		#region backends: float - char
		/// <summary>
		/// Float minus char into long. The char is taken as its UTF-16 code unit and widened to
		/// float: 100.5f - 'A' (65) = 35.5f gives 35.
		/// </summary>
		internal override void Op(Single[] col1, Char[] col2, Int64[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				// The char sentinel is compared by code unit value against each char of the right
				// column.
				Char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : (Char)0;
				Int64 resNull = _resultColumn.NullValue.longValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int64)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int64)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus char into int, truncated toward zero: 10f - 'A' (65) = -55f gives -55.
		/// </summary>
		internal override void Op(Single[] col1, Char[] col2, Int32[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : (Char)0;
				Int32 resNull = _resultColumn.NullValue.intValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int32)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int32)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus char into short, truncated toward zero: 66.9f - 'A' (65) = 1.9f gives 1.
		/// </summary>
		internal override void Op(Single[] col1, Char[] col2, Int16[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : (Char)0;
				Int16 resNull = _resultColumn.NullValue.shortValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int16)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int16)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus char into sbyte, truncated toward zero: 60.5f - 'A' (65) = -4.5f gives -4.
		/// </summary>
		internal override void Op(Single[] col1, Char[] col2, SByte[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : (Char)0;
				SByte resNull = _resultColumn.NullValue.sbyteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus char into byte, truncated toward zero: 75.25f - 'A' (65) = 10.25f gives 10.
		/// </summary>
		internal override void Op(Single[] col1, Char[] col2, Byte[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : (Char)0;
				Byte resNull = _resultColumn.NullValue.byteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus char into char. The difference is truncated back to a code unit: 130.7f -
		/// 'A' (65) = 65.7f gives 'A'.
		/// </summary>
		internal override void Op(Single[] col1, Char[] col2, Char[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : (Char)0;
				Char resNull = _resultColumn.NullValue.charValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus char into double. The float difference is widened exactly: 65.5f - 'A' gives
		/// 0.5.
		/// </summary>
		internal override void Op(Single[] col1, Char[] col2, Double[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : (Char)0;
				Double resNull = _resultColumn.NullValue.doubleValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus char into float. A char code unit of at most 65535 is exactly representable
		/// as a float, so only the subtraction rounds.
		/// </summary>
		internal override void Op(Single[] col1, Char[] col2, Single[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : (Char)0;
				Single resNull = _resultColumn.NullValue.floatValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus char into decimal: 67.25f - 'A' (65) = 2.25f gives 2.25m. A NaN or infinite
		/// difference raises OverflowException.
		/// </summary>
		internal override void Op(Single[] col1, Char[] col2, Decimal[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Char col2Null = col2AllowNull ? _columns[1].NullValue.charValue : (Char)0;
				Decimal resNull = _resultColumn.NullValue.decimalValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Decimal)(Single)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Decimal)(Single)(col1[i] - col2[i]);
				}
			}
		}
		#endregion
		
		#region backends: float - double
		/// <summary>
		/// Float minus double into long. Here the float is widened to double and the subtraction
		/// runs in double, unlike the narrower right operands above.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Int64[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				// The right sentinel is compared as a double against the double column. A sentinel
				// written as a float literal elsewhere may not equal a double value that only
				// looks the same.
				Double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				Int64 resNull = _resultColumn.NullValue.longValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					// Because the float is widened first, 0.1f - 0.1 is not 0: 0.1f becomes about
					// 0.100000001490116, the difference is about 1.49e-9, and truncation then
					// gives 0 here.
					res[i] = (Int64)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int64)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus double into int, computed in double and truncated toward zero: 7.5f - 10.25
		/// = -2.75 gives -2.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Int32[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				Int32 resNull = _resultColumn.NullValue.intValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int32)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int32)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus double into short, computed in double and truncated toward zero: 500.5f -
		/// 0.75 = 499.75 gives 499.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Int16[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				Int16 resNull = _resultColumn.NullValue.shortValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int16)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int16)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus double into sbyte, computed in double and truncated toward zero: 1.5f - 9.9
		/// = -8.4 gives -8.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, SByte[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				SByte resNull = _resultColumn.NullValue.sbyteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus double into byte, computed in double and truncated toward zero: 255.5f -
		/// 0.25 = 255.25 gives 255.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Byte[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				Byte resNull = _resultColumn.NullValue.byteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus double into char. The double difference is truncated to a code unit: 97.5f -
		/// 0.25 = 97.25 gives 'a'.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Char[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				Char resNull = _resultColumn.NullValue.charValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus double into double. Because the float is widened first, the difference keeps
		/// double precision: 0.1f - 0.1 is stored as about 1.49e-9 rather than 0.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Double[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				Double resNull = _resultColumn.NullValue.doubleValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus double into float. The double difference is rounded to the nearest float, so
		/// 1.5f - 0.1 = 1.4 becomes the float nearest 1.4.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Single[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				Single resNull = _resultColumn.NullValue.floatValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus double into decimal. The difference is already double, so it is converted to
		/// decimal from double rather than float: 2.5f - 0.25 = 2.25 gives 2.25m. A NaN, infinite
		/// or out-of-range difference raises OverflowException.
		/// </summary>
		internal override void Op(Single[] col1, Double[] col2, Decimal[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Double col2Null = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				Decimal resNull = _resultColumn.NullValue.decimalValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Decimal)(Double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Decimal)(Double)(col1[i] - col2[i]);
				}
			}
		}
		#endregion
		
		#region backends: float - float
		/// <summary>
		/// Float minus float into long. Both operands and the subtraction stay in float, truncated
		/// toward zero: 5.75f - 1.5f = 4.25f gives 4.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Int64[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				// Both sentinels are floats, but each is compared only against its own column, so
				// the two columns may use different sentinel values.
				Single col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				Int64 resNull = _resultColumn.NullValue.longValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int64)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int64)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus float into int, truncated toward zero: 1.5f - 4f = -2.5f gives -2.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Int32[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Single col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				Int32 resNull = _resultColumn.NullValue.intValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int32)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int32)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus float into short, truncated toward zero: 300.9f - 0.5f = 300.4f gives 300.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Int16[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Single col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				Int16 resNull = _resultColumn.NullValue.shortValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Int16)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int16)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus float into sbyte, truncated toward zero: -3.5f - 2.25f = -5.75f gives -5.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, SByte[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Single col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				SByte resNull = _resultColumn.NullValue.sbyteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (SByte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus float into byte, truncated toward zero: 9.75f - 0.5f = 9.25f gives 9.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Byte[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Single col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				Byte resNull = _resultColumn.NullValue.byteValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Byte)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus float into char, truncated to a code unit: 66.5f - 1.25f = 65.25f gives 'A'.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Char[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Single col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				Char resNull = _resultColumn.NullValue.charValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Char)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus float into double. The float difference is widened exactly, so float
		/// rounding stays visible: 1.1f - 1f is stored as about 0.100000024.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Double[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Single col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				Double resNull = _resultColumn.NullValue.doubleValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Double)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus float into float. The cast has no effect, and the stored value is the float
		/// subtraction result.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Single[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Single col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				Single resNull = _resultColumn.NullValue.floatValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Single)(col1[i] - col2[i]);
				}
			}
		}
		/// <summary>
		/// Float minus float into decimal: 3.5f - 1.25f = 2.25f gives 2.25m. A NaN or infinite
		/// difference raises OverflowException.
		/// </summary>
		internal override void Op(Single[] col1, Single[] col2, Decimal[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				Single col2Null = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				Decimal resNull = _resultColumn.NullValue.decimalValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					res[i] = (Decimal)(Single)(col1[i] - col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Decimal)(Single)(col1[i] - col2[i]);
				}
			}
		}
		#endregion
		
		#region backends: float - decimal
		/// <summary>
		/// Float minus decimal into long. C# has no subtraction between float and decimal, so each
		/// decimal is narrowed to float before subtracting.
		/// </summary>
		internal override void Op(Single[] col1, Decimal[] col2, Int64[] res, Int32 count)
		{
			if (this._allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				Single col1Null = col1AllowNull ? _columns[0].NullValue.floatValue : 0;
				// Decimal equality compares values, not scale, so a sentinel of 1.0m also matches
				// a stored 1.00m.
				Decimal col2Null = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
				Int64 resNull = _resultColumn.NullValue.longValue;
				
				for (Int32 i = 0; i < count; ++i)
				{
					if ((col1AllowNull && col1Null == col1[i]) || (col2AllowNull && col2Null == col2[i]))
					{
						res[i] = resNull;
						continue;
					}
					// 10.5f - 2.25m becomes 10.5f - 2.25f = 8.25f, stored as 8. A decimal with
					// more digits than a float holds is first rounded to the nearest float, e.g.
					// 0.1m.
					res[i] = (Int64)(col1[i] - (Single)col2[i]);
				}
			}
			else
			{
				for (Int32 i = 0; i < count; ++i)
				{
					res[i] = (Int64)(col1[i] - (Single)col2[i]);
				}
			}
		}
		#endregion
	}
}
