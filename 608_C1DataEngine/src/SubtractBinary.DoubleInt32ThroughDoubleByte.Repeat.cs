/*
 * Computes element-wise differences between a double column and an integral column (int, short,
 * sbyte or byte), writing each difference into a result array of a chosen numeric or char type.
 * Each Op overload walks the first count positions of the two input arrays together. It promotes
 * the second operand to double, subtracts, and converts the double difference to the result
 * element type. When nulls are allowed, per-column sentinel values are compared before any
 * arithmetic, and matching rows receive the result column's sentinel instead. Every loop polls a
 * cancellation flag before each element and stops early when the flag is set.
 */
namespace C1.DataEngine
{
	using C1.DataEngine.Data;
	

	/// <summary>
	/// The Op overloads read state that this class body does not declare. _allowNull selects the
	/// sentinel-aware loop. _columns[0] and _columns[1] supply each input's AllowNull flag and
	/// NullValue. _resultColumn supplies the sentinel written for null rows. _cancelled stops a
	/// loop part-way. None of them is written here.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
 
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// Subtracts each int from the double at the same index and stores the truncated difference
		/// as an int. Only indexes 0 to count-1 are touched, so col1, col2 and res must each hold
		/// at least count elements or an IndexOutOfRangeException is thrown. A count of zero or
		/// less writes nothing.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, int[] res, int count)
		{
			// With nulls disallowed, the sentinel checks are skipped entirely, and sentinel values
			// are subtracted like ordinary numbers.
			if (this._allowNull)
			{
				// Flags and sentinels are read once, before the loop rather than per element. A
				// column that does not allow nulls gets a placeholder of 0 that is never compared,
				// because the && in the row test checks the flag first.
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				int nv2 = ac2 ? _columns[1].NullValue.intValue : 0;
				// This is the value that marks a null row in the output, fetched in the result's
				// own element type.
				int rnv = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count; i++)
				{
					// Cancellation is polled before every element. Returning here leaves res from
					// index i onward holding whatever it held before, so a cancelled call does not
					// produce a complete result.
					if (_cancelled) return;
					// A row is null when either operand exactly matches its column's sentinel. For
					// example, with a second-column sentinel of -1, col2[i] = -1 yields rnv
					// whatever col1[i] holds. A genuine value equal to the sentinel is treated the
					// same way.
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					// col2[i] is promoted to double, the subtraction runs in double, and the cast
					// to int truncates toward zero. So 7.9 - 3 = 4.9 gives 4, while -7.9 - 3 =
					// -10.9 gives -10. No clamping is done, so a difference outside the int range
					// follows C# double-to-int conversion rules for the build's checked setting.
					res[i] = (int)((double)col1[i] -(int)col2[i]);
					
				}
			}
			else
			{
				// Same arithmetic as the null-aware branch, without any sentinel comparisons.
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (int)((double)col1[i] -(int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Short operand with short results. Every short widens exactly to double, so 100.5 - 20 =
		/// 80.5, and the cast stores 80.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				short nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
				short rnv = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					// Both sentinels are compared in their column's own type; the short comparison
					// promotes both sides to int, so it is exact.
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (short)((double)col1[i] -(short)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (short)((double)col1[i] -(short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Int operand, short result. The difference is computed in double before narrowing, so a
		/// row such as 40000.0 - 1 = 39999 exceeds the short range and is converted without
		/// clamping.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				int nv2 = ac2 ? _columns[1].NullValue.intValue : 0;
				short rnv = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (short)((double)col1[i] -(int)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (short)((double)col1[i] -(int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Int operand, sbyte result. Fractions are dropped before storing: 10.25 - 3 = 7.25 stores
		/// 7. Differences beyond -128..127 are not clamped.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				int nv2 = ac2 ? _columns[1].NullValue.intValue : 0;
				sbyte rnv = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (sbyte)((double)col1[i] -(int)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (sbyte)((double)col1[i] -(int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Int operand, byte result. A negative difference such as 3.0 - 5 = -2 lies outside the
		/// byte range 0..255, and the code narrows it without any range check.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				int nv2 = ac2 ? _columns[1].NullValue.intValue : 0;
				byte rnv = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (byte)((double)col1[i] -(int)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (byte)((double)col1[i] -(int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Int operand, char result. The difference becomes a UTF-16 code unit: 70.0 - 5 = 65
		/// stores the char with code 65, 'A'. Values outside 0..65535 are narrowed without checks.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				int nv2 = ac2 ? _columns[1].NullValue.intValue : 0;
				char rnv = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (char)((double)col1[i] -(int)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (char)((double)col1[i] -(int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Int operand, double result. No narrowing happens here. Every int converts to double
		/// exactly, so the stored value is the double difference itself, including any NaN or
		/// infinity carried over from col1.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				int nv2 = ac2 ? _columns[1].NullValue.intValue : 0;
				double rnv = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					// The outer (double) cast has no effect, because the expression is already
					// double.
					res[i] = (double)((double)col1[i] -(int)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (double)((double)col1[i] -(int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Int operand, float result. The double difference is rounded to the nearest float, so
		/// precision beyond about seven significant digits is lost: 16777217.0 - 0 stores 16777216.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				int nv2 = ac2 ? _columns[1].NullValue.intValue : 0;
				float rnv = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (float)((double)col1[i] -(int)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (float)((double)col1[i] -(int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Int operand, decimal result. Converting the double difference to decimal throws
		/// OverflowException when it is NaN, infinite or beyond the decimal range. That ends the
		/// call with earlier rows already written.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				int nv2 = ac2 ? _columns[1].NullValue.intValue : 0;
				decimal rnv = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					// Null rows are settled before this line, so an input matching a sentinel
					// never reaches the decimal conversion. Other NaN or infinite differences
					// still throw.
					res[i] = (decimal)((double)col1[i] -(int)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (decimal)((double)col1[i] -(int)col2[i]);
				}
			}
		}
		/// <summary>
		/// Short operand, long result. Truncation goes toward zero on both sides of zero: 2.5 -
		/// (-3) = 5.5 stores 5, and -2.5 - 3 = -5.5 stores -5.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				short nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
				long rnv = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (long)((double)col1[i] -(short)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (long)((double)col1[i] -(short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Short operand, int result. The fractional part is discarded rather than rounded: 1000.99
		/// - 1 = 999.99 stores 999.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				short nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
				int rnv = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (int)((double)col1[i] -(short)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (int)((double)col1[i] -(short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Short operand, sbyte result. Subtracting a negative short raises the difference: 50.0 -
		/// (-100) = 150 lies above sbyte's 127 and is converted without a range check.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				short nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte rnv = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (sbyte)((double)col1[i] -(short)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (sbyte)((double)col1[i] -(short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Short operand, byte result. 255.9 - 0 = 255.9 truncates to 255, the byte maximum,
		/// whereas 256.0 - 0 would already fall outside the range.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				short nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
				byte rnv = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (byte)((double)col1[i] -(short)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (byte)((double)col1[i] -(short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Short operand, char result. 100.0 - 3 = 97 stores code 97, 'a'. Negative differences lie
		/// outside the char range.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				short nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
				char rnv = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (char)((double)col1[i] -(short)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (char)((double)col1[i] -(short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Short operand, double result. The only rounding is the double subtraction itself, since
		/// every short converts to double exactly and no conversion follows.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				short nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
				double rnv = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (double)((double)col1[i] -(short)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (double)((double)col1[i] -(short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Short operand, float result. Rounding to float changes most fractions: 0.1 - 0 stores
		/// the float nearest 0.1, whose later digits differ from the double 0.1.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				short nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
				float rnv = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (float)((double)col1[i] -(short)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (float)((double)col1[i] -(short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Short operand, decimal result. A col1 value of positive infinity minus any short gives
		/// an infinite difference. Converting it to decimal throws OverflowException, so that row
		/// and all later rows stay unwritten.
		/// </summary>
		internal override void Op(double[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				short nv2 = ac2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal rnv = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (decimal)((double)col1[i] -(short)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (decimal)((double)col1[i] -(short)col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte operand, long result. The sbyte only spans -128..127, so col1 sets most of the
		/// magnitude: 9.99 - (-1) = 10.99 stores 10.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				sbyte nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long rnv = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (long)((double)col1[i] -(sbyte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (long)((double)col1[i] -(sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte operand, int result. Truncation moves toward zero, not down: -0.5 - 0 = -0.5
		/// stores 0.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				sbyte nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int rnv = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					// Either sentinel match marks the row null, so a null in column 1 wins even
					// when col2[i] holds real data.
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (int)((double)col1[i] -(sbyte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (int)((double)col1[i] -(sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte operand, short result. For example, 300.0 - 127 = 173 fits the short range and
		/// stores 173.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				sbyte nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short rnv = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (short)((double)col1[i] -(sbyte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (short)((double)col1[i] -(sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte operand and sbyte result, yet the subtraction still runs in double. So 100.0 -
		/// (-100) = 200 exceeds 127 and is narrowed without clamping.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				sbyte nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte rnv = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (sbyte)((double)col1[i] -(sbyte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (sbyte)((double)col1[i] -(sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte operand, byte result. Subtracting a negative sbyte raises the result: 250.0 - (-5)
		/// = 255 stores the byte maximum.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				sbyte nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte rnv = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (byte)((double)col1[i] -(sbyte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (byte)((double)col1[i] -(sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte operand, char result. 0.0 - (-32) = 32 stores char code 32, a space.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				sbyte nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char rnv = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (char)((double)col1[i] -(sbyte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (char)((double)col1[i] -(sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte operand, double result. Fractions survive because the result stays double: 1.75 -
		/// 2 = -0.25 is stored as is.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				sbyte nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double rnv = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (double)((double)col1[i] -(sbyte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (double)((double)col1[i] -(sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte operand, float result. Large doubles lose precision in the float cast: 123456789.0
		/// - 0 is stored as 123456792.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				sbyte nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float rnv = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (float)((double)col1[i] -(sbyte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (float)((double)col1[i] -(sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Sbyte operand, decimal result. Within range, the conversion keeps the fraction: 12.5 -
		/// (-2) = 14.5 is stored as decimal 14.5.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				sbyte nv2 = ac2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal rnv = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (decimal)((double)col1[i] -(sbyte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (decimal)((double)col1[i] -(sbyte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte operand, long result. A byte always subtracts a non-negative amount, 0 to 255.
		/// Large whole values stay exact: 1e10 - 255 stores 9999999745.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				// The byte sentinel and the byte elements both widen to int for the == test, so
				// the comparison is exact.
				byte nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
				long rnv = _resultColumn.NullValue.longValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (long)((double)col1[i] -(byte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (long)((double)col1[i] -(byte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte operand, int result. The fractional part never rounds up: 3.999 - 1 = 2.999 stores
		/// 2.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				byte nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
				int rnv = _resultColumn.NullValue.intValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (int)((double)col1[i] -(byte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (int)((double)col1[i] -(byte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte operand, short result. -32768.5 - 0 truncates to -32768, the smallest short, while
		/// anything at or below -32769.0 leaves the range.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				byte nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
				short rnv = _resultColumn.NullValue.shortValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (short)((double)col1[i] -(byte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (short)((double)col1[i] -(byte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte operand, sbyte result. 0.0 - 200 = -200 is below sbyte's -128 and is converted
		/// without a range check.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				byte nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte rnv = _resultColumn.NullValue.sbyteValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (sbyte)((double)col1[i] -(byte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (sbyte)((double)col1[i] -(byte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte operand and byte result, but the arithmetic is in double. So 10.0 - 20 = -10 cannot
		/// be a byte, and its stored value follows C# conversion rules rather than any clamping
		/// here.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				byte nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte rnv = _resultColumn.NullValue.byteValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (byte)((double)col1[i] -(byte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (byte)((double)col1[i] -(byte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte operand, char result. 200.0 - 100 = 100 stores char code 100, 'd'.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				byte nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
				char rnv = _resultColumn.NullValue.charValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (char)((double)col1[i] -(byte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (char)((double)col1[i] -(byte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte operand, double result. With nulls allowed, col1 is matched against its double
		/// sentinel by exact equality, so a value differing only in its last bit is treated as real
		/// data and subtracted.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				byte nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
				double rnv = _resultColumn.NullValue.doubleValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (double)((double)col1[i] -(byte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (double)((double)col1[i] -(byte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte operand, float result. Differences that float can represent exactly are stored
		/// unchanged: 255.5 - 255 = 0.5 stores 0.5.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				byte nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
				float rnv = _resultColumn.NullValue.floatValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					res[i] = (float)((double)col1[i] -(byte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (float)((double)col1[i] -(byte)col2[i]);
				}
			}
		}
		/// <summary>
		/// Byte operand, decimal result. 1e30 - 1 is beyond decimal's maximum of about 7.9e28, so
		/// the conversion throws OverflowException and the loop ends at that row.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				bool ac1 = this._columns[0].AllowNull;
				bool ac2 = this._columns[1].AllowNull;
				double nv1 = ac1 ? _columns[0].NullValue.doubleValue : 0;
				byte nv2 = ac2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal rnv = _resultColumn.NullValue.decimalValue;
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					if ((ac1 && nv1 == col1[i]) || (ac2 && nv2 == col2[i]))
					{
						res[i] = rnv;
						continue;
					}
					// As in the other decimal overloads, only rows that are not null reach this
					// conversion.
					res[i] = (decimal)((double)col1[i] -(byte)col2[i]);
					
				}
			}
			else
			{
				for (var i = 0; i < count; i++)
				{
					if (_cancelled) return;
					res[i] = (decimal)((double)col1[i] -(byte)col2[i]);
				}
			}
		}
	}
}
