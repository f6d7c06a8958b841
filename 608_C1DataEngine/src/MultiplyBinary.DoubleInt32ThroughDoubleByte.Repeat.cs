/*
 * Computes, row by row, the product of a double column and an integer column (Int32, Int16, SByte
 * or Byte) and writes it into a result array of another numeric or Char type, with one Op overload
 * for each type combination. Every overload walks indices 0 to count - 1 and stops early once
 * _cancelled is true, leaving the rest of res as it was. When _allowNull is set, each column's
 * AllowNull flag and null value are read once before the loop. A row where either input equals its
 * column's null value then gets the result column's null value instead of a product. Otherwise
 * every row is multiplied with no null checks, and each product is formed in double and then cast
 * to the result type.
 */
namespace C1.DataEngine
{
    #region Used Namespaces

	using System;
	#endregion
    
	/// <summary>
	/// Multiplies the values of the two binary columns.
	/// </summary>
	/// <example>
	/// The following code snippet demonstrates a multiplication operation.
	/// <code source=".\Doc\proj\CodeSamples.cs" region="OpMultiplyBinary" lang="CS"></code>
	/// </example>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// Fills res[i] with col1[i] * col2[i] truncated to Int32. col2[i] is widened to double
		/// first, so 2.5 * 3 gives 7.5 and stores 7. count must not exceed any of the three array
		/// lengths, and a count of zero or less leaves res untouched.
		/// </summary>
		internal override void Op(double[] col1, Int32[] col2, Int32[] res, int count)
		{
			#region Auto-Generated
			// Both loops below share this index; when a loop stops on _cancelled it holds the
			// first row that was not written.
			int i = 0;
			if (_allowNull)
			{
				// Flags and null values are read once here, not per row. A column whose AllowNull
				// is false gets a null value of 0 that is never compared, because the &&
				// short-circuits, so a real 0 in that column is multiplied normally.
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int32 col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				Int32 resNullValue = _resultColumn.NullValue.intValue;
				// _cancelled is checked before every row, so a cancel set during the loop leaves
				// later entries of res unwritten and the method returns normally.
				while (i < count && !_cancelled)
				{
					// A row is null if either operand matches its own column's null value. For
					// example, with a col2 null value of -1, col2[i] = -1 yields resNullValue
					// whatever col1[i] holds.
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int32)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				// With _allowNull off, no row is checked, so a value equal to a column's null
				// value is multiplied like any other.
				while (i < count && !_cancelled)
				{
					res[i] = (Int32)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Same scheme with an Int16 result. 1.5 * 3 = 4.5 is truncated toward zero to 4, and -1.5
		/// * 3 = -4.5 becomes -4. Int16 holds -32768 to 32767.
		/// </summary>
		internal override void Op(double[] col1, Int32[] col2, Int16[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int32 col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				// The result column's null value is read as shortValue to match the Int16 res
				// array; each overload reads the NullValue field that matches its result type.
				Int16 resNullValue = _resultColumn.NullValue.shortValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						// The product is a double even though col2 is Int32, so a fractional part
						// in col1 survives until this cast.
						res[i] = (Int16)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Int16)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Writes SByte results, which range from -128 to 127. 12.5 * 10 = 125 fits, and because
		/// the cast truncates toward zero, -0.9 * 1 stores 0.
		/// </summary>
		internal override void Op(double[] col1, Int32[] col2, SByte[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int32 col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				// sbyteValue supplies the value written to null rows of the SByte result.
				SByte resNullValue = _resultColumn.NullValue.sbyteValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (SByte)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (SByte)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Writes Byte results, which range from 0 to 255. 2.5 * 4 = 10 stores 10, and 0.3 * 2 =
		/// 0.6 stores 0 after truncation.
		/// </summary>
		internal override void Op(double[] col1, Int32[] col2, Byte[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int32 col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				Byte resNullValue = _resultColumn.NullValue.byteValue;
				while (i < count && !_cancelled)
				{
					// Only columns flagged AllowNull take part in this check, so when col1 is not
					// nullable a row is null solely when col2[i] equals its null value.
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Byte)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Byte)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Stores the product as a UTF-16 code unit. The double is truncated to an integer first,
		/// so 32.5 * 2 = 65 stores 'A', and 21.9 * 3 = 65.7 also stores 'A'.
		/// </summary>
		internal override void Op(double[] col1, Int32[] col2, Char[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int32 col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				// charValue supplies the result's null value, so null rows hold that character
				// rather than a computed code.
				Char resNullValue = _resultColumn.NullValue.charValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Char)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Char)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// With a double result the cast does nothing, since col1[i] * col2[i] is already a double.
		/// Every Int32 converts to double exactly, so the only rounding is that of the
		/// multiplication itself.
		/// </summary>
		internal override void Op(double[] col1, Int32[] col2, double[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int32 col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				Double resNullValue = _resultColumn.NullValue.doubleValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Double)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				// When nulls are off, this loop is all the work: one multiply and one store per
				// row.
				while (i < count && !_cancelled)
				{
					res[i] = (Double)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Narrows each double product to Single by rounding to the nearest float, which keeps
		/// about seven significant digits. For example, 1.0 * 16777217 is stored as 16777216.
		/// </summary>
		internal override void Op(double[] col1, Int32[] col2, Single[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int32 col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				// floatValue is the Single written to null rows.
				Single resNullValue = _resultColumn.NullValue.floatValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Single)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Single)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Converts each double product to Decimal, keeping at most 15 significant digits. So 0.1 *
		/// 3, which is 0.30000000000000004 as a double, is stored as 0.3. A NaN or infinite
		/// product, or one beyond Decimal's range, makes the cast throw OverflowException, with the
		/// earlier rows already written.
		/// </summary>
		internal override void Op(double[] col1, Int32[] col2, Decimal[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int32 col2NullValue = col2AllowNull ? _columns[1].NullValue.intValue : 0;
				// decimalValue gives the Decimal written to null rows.
				Decimal resNullValue = _resultColumn.NullValue.decimalValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Decimal)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Decimal)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Works like the Int32-column overloads, but with an Int16 second column and an Int64
		/// result. 1000.5 * 2 = 2001, and -0.5 * 3 = -1.5 truncates to -1.
		/// </summary>
		internal override void Op(double[] col1, Int16[] col2, Int64[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				// When col2 is not nullable, the (Int16)0 literal gives the unused null value the
				// column's own type; it is never compared in that case.
				Int16 col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (Int16)0;
				Int64 resNullValue = _resultColumn.NullValue.longValue;
				while (i < count && !_cancelled)
				{
					// Comparing col2NullValue with col2[i] promotes both Int16 values to int, so
					// the match is exact.
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int64)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Int64)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Multiplies an Int16 column by a double and truncates to Int32. 3.75 * 4 = 15 exactly,
		/// while 3.7 * 4 = 14.8 stores 14.
		/// </summary>
		internal override void Op(double[] col1, Int16[] col2, Int32[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int16 col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (Int16)0;
				Int32 resNullValue = _resultColumn.NullValue.intValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int32)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				// No null values are looked up on this path, so the columns' NullValue fields are
				// not read at all.
				while (i < count && !_cancelled)
				{
					res[i] = (Int32)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Both the second operand and the result are Int16, but the multiply still runs in double.
		/// So 0.5 * 32767 = 16383.5 stores 16383.
		/// </summary>
		internal override void Op(double[] col1, Int16[] col2, Int16[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int16 col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (Int16)0;
				Int16 resNullValue = _resultColumn.NullValue.shortValue;
				while (i < count && !_cancelled)
				{
					// If both operands are null, the row still gets a single resNullValue, because
					// the || stops at the first match.
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int16)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Int16)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Truncates each double product to SByte, whose range is -128 to 127. -2.5 * 5 = -12.5
		/// stores -12.
		/// </summary>
		internal override void Op(double[] col1, Int16[] col2, SByte[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int16 col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (Int16)0;
				SByte resNullValue = _resultColumn.NullValue.sbyteValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (SByte)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (SByte)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Truncates each double product to Byte. 2.25 * 4 = 9 stores 9, and 0.5 * 3 = 1.5 stores
		/// 1.
		/// </summary>
		internal override void Op(double[] col1, Int16[] col2, Byte[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int16 col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (Int16)0;
				Byte resNullValue = _resultColumn.NullValue.byteValue;
				while (i < count && !_cancelled)
				{
					// A row counts as null when col1[i] equals the double null value or col2[i]
					// equals the Int16 one, each only if that column allows nulls.
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Byte)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Byte)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Converts the truncated product to a Char code unit, so 48.5 * 1 stores '0', whose code
		/// is 48.
		/// </summary>
		internal override void Op(double[] col1, Int16[] col2, Char[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int16 col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (Int16)0;
				Char resNullValue = _resultColumn.NullValue.charValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Char)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Char)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Widening an Int16 to double is exact, so each stored value is the double product with no
		/// further conversion.
		/// </summary>
		internal override void Op(double[] col1, Int16[] col2, double[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int16 col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (Int16)0;
				Double resNullValue = _resultColumn.NullValue.doubleValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Double)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Double)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Rounds each product to the nearest Single, so 0.1 * 1 is stored as the float closest to
		/// 0.1, which differs slightly from the double 0.1.
		/// </summary>
		internal override void Op(double[] col1, Int16[] col2, Single[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int16 col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (Int16)0;
				Single resNullValue = _resultColumn.NullValue.floatValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Single)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Single)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// As in the other Decimal overloads, the double-to-Decimal cast keeps at most 15
		/// significant digits. It throws OverflowException for NaN, infinity or magnitudes beyond
		/// Decimal, before the remaining rows are written.
		/// </summary>
		internal override void Op(double[] col1, Int16[] col2, Decimal[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Int16 col2NullValue = col2AllowNull ? _columns[1].NullValue.shortValue : (Int16)0;
				Decimal resNullValue = _resultColumn.NullValue.decimalValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Decimal)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Decimal)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Multiplies by an SByte column, whose values from -128 to 127 convert to double exactly.
		/// -128 * 2.5 = -320 stores -320 in the Int64 result.
		/// </summary>
		internal override void Op(double[] col1, SByte[] col2, Int64[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				// (SByte)0 fills the null value when col2 is not nullable, and short-circuiting
				// keeps it out of every comparison.
				SByte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Int64 resNullValue = _resultColumn.NullValue.longValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int64)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Int64)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Truncates toward zero, so -7 * 0.5 = -3.5 stores -3, not -4.
		/// </summary>
		internal override void Op(double[] col1, SByte[] col2, Int32[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				SByte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Int32 resNullValue = _resultColumn.NullValue.intValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int32)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Int32)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Stores the truncated product as Int16, so 127 * 2.5 = 317.5 stores 317.
		/// </summary>
		internal override void Op(double[] col1, SByte[] col2, Int16[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				SByte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Int16 resNullValue = _resultColumn.NullValue.shortValue;
				while (i < count && !_cancelled)
				{
					// The null test depends only on the inputs, never on the product, so a null
					// row writes resNullValue without multiplying.
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int16)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Int16)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Both col2 and res are SByte, but the product is formed in double and cast only at the
		/// end, so 100 * 0.5 = 50 needs no SByte arithmetic along the way.
		/// </summary>
		internal override void Op(double[] col1, SByte[] col2, SByte[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				SByte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				SByte resNullValue = _resultColumn.NullValue.sbyteValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (SByte)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (SByte)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Stores the truncated product as Byte. With a negative SByte operand, -4 * 0.1 = -0.4
		/// truncates to 0, which Byte holds.
		/// </summary>
		internal override void Op(double[] col1, SByte[] col2, Byte[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				SByte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Byte resNullValue = _resultColumn.NullValue.byteValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Byte)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Byte)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Truncates the product and stores it as a Char, so 65 * 1.0 stores 'A'.
		/// </summary>
		internal override void Op(double[] col1, SByte[] col2, Char[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				SByte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Char resNullValue = _resultColumn.NullValue.charValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Char)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Char)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// No conversion follows the multiply: each result is col1[i] times the exact double value
		/// of col2[i].
		/// </summary>
		internal override void Op(double[] col1, SByte[] col2, double[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				SByte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Double resNullValue = _resultColumn.NullValue.doubleValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Double)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				// A NaN or infinite col1[i] passes straight through here, because a double result
				// needs no range check.
				while (i < count && !_cancelled)
				{
					res[i] = (Double)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Narrows each product to Single. A product beyond Single's range becomes infinity, since
		/// the double-to-float conversion does not throw.
		/// </summary>
		internal override void Op(double[] col1, SByte[] col2, Single[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				SByte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Single resNullValue = _resultColumn.NullValue.floatValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Single)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Single)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Converts to Decimal as the other Decimal overloads do, so 2.5 * -3 = -7.5 is stored as
		/// -7.5m.
		/// </summary>
		internal override void Op(double[] col1, SByte[] col2, Decimal[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				SByte col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : (SByte)0;
				Decimal resNullValue = _resultColumn.NullValue.decimalValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Decimal)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Decimal)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Multiplies by a Byte column, whose values from 0 to 255 widen exactly to double. 255 *
		/// 1.5 = 382.5 stores 382.
		/// </summary>
		internal override void Op(double[] col1, Byte[] col2, Int64[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				// (Byte)0 is the null value left unused when col2 is not nullable.
				Byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Int64 resNullValue = _resultColumn.NullValue.longValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int64)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Int64)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Truncates the double product to Int32, so 200 * 0.25 = 50 exactly.
		/// </summary>
		internal override void Op(double[] col1, Byte[] col2, Int32[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Int32 resNullValue = _resultColumn.NullValue.intValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int32)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Int32)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Truncates to Int16, so 255 * 100.5 = 25627.5 stores 25627.
		/// </summary>
		internal override void Op(double[] col1, Byte[] col2, Int16[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Int16 resNullValue = _resultColumn.NullValue.shortValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Int16)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Int16)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Truncates to SByte, so 10 * 1.25 = 12.5 stores 12.
		/// </summary>
		internal override void Op(double[] col1, Byte[] col2, SByte[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				SByte resNullValue = _resultColumn.NullValue.sbyteValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (SByte)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (SByte)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// A Byte column goes in and a Byte result comes out, by way of a double product, so 3 *
		/// 0.5 = 1.5 stores 1.
		/// </summary>
		internal override void Op(double[] col1, Byte[] col2, Byte[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Byte resNullValue = _resultColumn.NullValue.byteValue;
				while (i < count && !_cancelled)
				{
					// Each operand is compared with its own column's null value, so a col2 value
					// that equals col1's null value does not mark the row.
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Byte)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Byte)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Truncates the product and stores it as a Char, so 97 * 1.0 stores 'a'.
		/// </summary>
		internal override void Op(double[] col1, Byte[] col2, Char[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Char resNullValue = _resultColumn.NullValue.charValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Char)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Char)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// A Byte converts to double exactly, so each stored value is exactly the double product.
		/// </summary>
		internal override void Op(double[] col1, Byte[] col2, double[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Double resNullValue = _resultColumn.NullValue.doubleValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Double)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Double)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Narrows each product to Single by rounding to nearest, so 3 * 0.1 stores the float
		/// nearest 0.30000000000000004.
		/// </summary>
		internal override void Op(double[] col1, Byte[] col2, Single[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Single resNullValue = _resultColumn.NullValue.floatValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Single)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				while (i < count && !_cancelled)
				{
					res[i] = (Single)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
		/// <summary>
		/// Converts each product to Decimal, keeping at most 15 significant digits. An overflowing
		/// or non-finite product throws OverflowException, leaving every row from that index on
		/// unwritten.
		/// </summary>
		internal override void Op(double[] col1, Byte[] col2, Decimal[] res, int count)
		{
			#region Auto-Generated
			int i = 0;
			if (_allowNull)
			{
				bool col1AllowNull = _columns[0].AllowNull;
				bool col2AllowNull = _columns[1].AllowNull;
				double col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				Byte col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : (Byte)0;
				Decimal resNullValue = _resultColumn.NullValue.decimalValue;
				while (i < count && !_cancelled)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNullValue;
					} 
					else 
					{
						res[i] = (Decimal)( col1[i] * col2[i] );
					}
					i++;
				} 
			} 
			else
			{ 
				// With nulls off, the same conversion applies to every row, so a NaN in col1
				// throws here as well.
				while (i < count && !_cancelled)
				{
					res[i] = (Decimal)( col1[i] * col2[i] );
					i++;
				}
			}
			
			#endregion 
		}
	}

}
