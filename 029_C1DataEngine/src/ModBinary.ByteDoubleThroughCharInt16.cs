/*
 * Computes a column-wise remainder, col1[row] % col2[row], for byte dividends paired with double,
 * float or decimal divisors and for char dividends paired with long, int or short divisors, and
 * writes each result into an array of the requested element type. Every Op overload first checks
 * _allowNull. When it is set, the overload reads the AllowNull flags and NullValue markers of
 * _columns[0], _columns[1] and _resultColumn once, then writes the result column's marker for any
 * row whose operand equals its own column's marker. Otherwise it runs a plain loop with no checks.
 * Only rows 0..count-1 are touched, so col1, col2 and res must each hold at least count elements
 * or indexing throws IndexOutOfRangeException; a count of zero or less writes nothing.
 */
namespace C1.DataEngine
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ModBinary : BinaryOperation
	{
		internal override void Op(byte[] col1, double[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				// The flags and markers are read once, outside the loop, so the per-row work is
				// only comparisons and one remainder.
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				// When a column does not allow nulls, its marker is a placeholder 0 that is never
				// compared, because the && in the row test short-circuits on the false flag.
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0.0 : this._columns[1].NullValue.doubleValue;
				var nullResult = this._resultColumn.NullValue.charValue;
				for (var row = 0; row < count; row++)
				{
					// A row is treated as null if either operand matches its column's marker. The
					// remainder is skipped for that row, so a divisor equal to the marker never
					// reaches the % operator.
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (char)(col1[row] % col2[row]);
				}
				// Returning here keeps the unchecked loop below from overwriting rows that were
				// just set to the null marker.
				return;
			}
			// Without null tracking, every row is computed, including rows whose values happen to
			// equal a marker.
			for (var row = 0; row < count; row++)
			{
				res[row] = (char)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The double remainder is stored without conversion. A divisor of 0.0 yields NaN rather
		/// than an exception, and 10 and 4.0 give 2.0.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0.0 : this._columns[1].NullValue.doubleValue;
				var nullResult = this._resultColumn.NullValue.doubleValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = col1[row] % col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = col1[row] % col2[row];
			}
		}

		/// <summary>
		/// The double remainder is rounded to the nearest float, so results with more than about
		/// seven significant digits lose precision.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0.0 : this._columns[1].NullValue.doubleValue;
				var nullResult = this._resultColumn.NullValue.floatValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (float)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (float)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The remainder is computed in double and then converted to decimal. That conversion
		/// throws OverflowException for NaN, so a 0.0 divisor that is not caught as a null row
		/// stops the loop at that row.
		/// </summary>
		internal override void Op(byte[] col1, double[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0.0 : this._columns[1].NullValue.doubleValue;
				var nullResult = this._resultColumn.NullValue.decimalValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					// The (double) cast on the byte matches the implicit widening that % would
					// apply anyway. For example, 10 % 0.25 gives 0.0, which becomes 0m.
					res[row] = (decimal)((double)col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (decimal)((double)col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// byte % float is evaluated in float, and the result is truncated toward zero into a long.
		/// For example, 7 and 2.5f give 2.0f, which becomes 2L.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				// The float marker defaults to 0f when nulls are not allowed. Like the byte
				// marker, it is only consulted when the matching flag is true.
				var null2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				var nullResult = this._resultColumn.NullValue.longValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (long)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (long)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// Same float remainder as the long variant, truncated into an int. For example, 255 and
		/// 100.5f give 54.0f, which becomes 54.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				var nullResult = this._resultColumn.NullValue.intValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (int)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (int)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// Truncates the float remainder into a short. For example, 13 and 4.2f give about 0.4f,
		/// which becomes 0.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				var nullResult = this._resultColumn.NullValue.shortValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (short)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (short)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The remainder is never larger than the byte dividend, so finite results fall in 0..255
		/// before the cast to sbyte.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				var nullResult = this._resultColumn.NullValue.sbyteValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (sbyte)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (sbyte)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The remainder of a byte dividend never exceeds that dividend. A finite result therefore
		/// stays within byte range before truncation; for example, 100 and 30.5f give 8.5f, which
		/// becomes 8.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				var nullResult = this._resultColumn.NullValue.byteValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (byte)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (byte)(col1[row] % col2[row]);
			}
		}

		internal override void Op(byte[] col1, float[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				var nullResult = this._resultColumn.NullValue.charValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (char)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (char)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The remainder is computed in float and only then widened. The stored double therefore
		/// carries float rounding: a float result near 0.1 appears as 0.100000001490116.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				var nullResult = this._resultColumn.NullValue.doubleValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					// Widening float to double is exact, so no further rounding happens at this
					// step.
					res[row] = col1[row] % col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = col1[row] % col2[row];
			}
		}

		/// <summary>
		/// Operand promotion and result type are both float, so the remainder is stored with no
		/// conversion.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				var nullResult = this._resultColumn.NullValue.floatValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (float)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (float)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The float remainder is converted to decimal. That conversion throws OverflowException
		/// for NaN, which is what a 0f divisor produces.
		/// </summary>
		internal override void Op(byte[] col1, float[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? 0f : this._columns[1].NullValue.floatValue;
				var nullResult = this._resultColumn.NullValue.decimalValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					// The (float) cast matches the type byte % float already has. The decimal
					// conversion keeps at most seven significant digits from the float.
					res[row] = (decimal)(float)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (decimal)(float)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The decimal divisor is explicitly converted to byte before an integer remainder. That
		/// conversion truncates toward zero, so 250 and 7.9m give 250 % 7 = 5. A divisor that
		/// truncates to 0 throws DivideByZeroException, and one outside 0..255 throws
		/// OverflowException.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				// The null test compares the full decimal divisor against the marker before any
				// truncation. For example, a marker of 1m does not match a divisor of 1.5m.
				var null2 = (!allowNull2) ? decimal.Zero : this._columns[1].NullValue.decimalValue;
				var nullResult = this._resultColumn.NullValue.longValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					// byte % byte is promoted to int, and the int result is widened to long.
					res[row] = (long)(col1[row] % (byte)col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (long)(col1[row] % (byte)col2[row]);
			}
		}

		/// <summary>
		/// The int produced by byte % byte is already the target type, so the (int) cast does not
		/// change the value.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? decimal.Zero : this._columns[1].NullValue.decimalValue;
				var nullResult = this._resultColumn.NullValue.intValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (int)(col1[row] % (byte)col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (int)(col1[row] % (byte)col2[row]);
			}
		}

		/// <summary>
		/// The remainder is below the truncated divisor, which is at most 255. The narrowing to
		/// short therefore keeps the value.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? decimal.Zero : this._columns[1].NullValue.decimalValue;
				var nullResult = this._resultColumn.NullValue.shortValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (short)(col1[row] % (byte)col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (short)(col1[row] % (byte)col2[row]);
			}
		}

		/// <summary>
		/// The remainder lies in 0..254 because the truncated divisor is at most 255. For example,
		/// 200 and 201m give 200.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? decimal.Zero : this._columns[1].NullValue.decimalValue;
				var nullResult = this._resultColumn.NullValue.sbyteValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (sbyte)(col1[row] % (byte)col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (sbyte)(col1[row] % (byte)col2[row]);
			}
		}

		/// <summary>
		/// The remainder of two bytes is itself within 0..254. For example, 77 and 10.99m give 77 %
		/// 10 = 7.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? decimal.Zero : this._columns[1].NullValue.decimalValue;
				var nullResult = this._resultColumn.NullValue.byteValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (byte)(col1[row] % (byte)col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (byte)(col1[row] % (byte)col2[row]);
			}
		}

		internal override void Op(byte[] col1, decimal[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? decimal.Zero : this._columns[1].NullValue.decimalValue;
				var nullResult = this._resultColumn.NullValue.charValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (char)(col1[row] % (byte)col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (char)(col1[row] % (byte)col2[row]);
			}
		}

		/// <summary>
		/// The result type is double, but the remainder is still taken on integers after truncating
		/// the divisor. For example, 10 and 2.5m produce 0.0 because the divisor becomes 2.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? decimal.Zero : this._columns[1].NullValue.decimalValue;
				var nullResult = this._resultColumn.NullValue.doubleValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					// The int remainder converts implicitly to double, exactly.
					res[row] = col1[row] % (byte)col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = col1[row] % (byte)col2[row];
			}
		}

		/// <summary>
		/// The int remainder converts implicitly to float. Every value here fits exactly because it
		/// is at most 254.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? decimal.Zero : this._columns[1].NullValue.decimalValue;
				var nullResult = this._resultColumn.NullValue.floatValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = col1[row] % (byte)col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = col1[row] % (byte)col2[row];
			}
		}

		/// <summary>
		/// Converting the small int remainder to decimal is exact. For example, 9 and 4m give 1m.
		/// </summary>
		internal override void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? 0 : this._columns[0].NullValue.byteValue;
				var null2 = (!allowNull2) ? decimal.Zero : this._columns[1].NullValue.decimalValue;
				var nullResult = this._resultColumn.NullValue.decimalValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (decimal)(col1[row] % (byte)col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (decimal)(col1[row] % (byte)col2[row]);
			}
		}

		/// <summary>
		/// char widens to its UTF-16 code as a long, and the remainder is taken in 64-bit
		/// arithmetic. For example, 'A' (65) and 10L give 5. A zero divisor that is not caught as a
		/// null row throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				// '\0' is the placeholder char marker when the first column does not allow nulls.
				// It is never compared in that case.
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0L : this._columns[1].NullValue.longValue;
				var nullResult = this._resultColumn.NullValue.longValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					// The remainder takes the sign of the dividend, and a char is never negative.
					// For example, 65 % -10L is 5.
					res[row] = (long)col1[row] % col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (long)col1[row] % col2[row];
			}
		}

		/// <summary>
		/// The remainder's magnitude is bounded by the char dividend, at most 65535, so it always
		/// fits in int.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0L : this._columns[1].NullValue.longValue;
				var nullResult = this._resultColumn.NullValue.intValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (int)((long)col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (int)((long)col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// Narrowing to short truncates to the low 16 bits. For example, 40000 and 50000L give
		/// 40000, which is stored as -25536.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0L : this._columns[1].NullValue.longValue;
				var nullResult = this._resultColumn.NullValue.shortValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (short)((long)col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (short)((long)col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// Narrowing to sbyte truncates to the low 8 bits. For example, 200 and 1000L give 200,
		/// which is stored as -56.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0L : this._columns[1].NullValue.longValue;
				var nullResult = this._resultColumn.NullValue.sbyteValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (sbyte)((long)col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (sbyte)((long)col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// Narrowing to byte keeps the low 8 bits. For example, 300 and 1000L give 300, which is
		/// stored as 44.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0L : this._columns[1].NullValue.longValue;
				var nullResult = this._resultColumn.NullValue.byteValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (byte)((long)col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (byte)((long)col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The long remainder is narrowed back to a char code. Because it never exceeds the char
		/// dividend, the value is preserved.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0L : this._columns[1].NullValue.longValue;
				var nullResult = this._resultColumn.NullValue.charValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (char)((long)col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (char)((long)col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The long remainder widens implicitly to double. It is exact here because it is at most
		/// 65535.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0L : this._columns[1].NullValue.longValue;
				var nullResult = this._resultColumn.NullValue.doubleValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (long)col1[row] % col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (long)col1[row] % col2[row];
			}
		}

		/// <summary>
		/// The long remainder widens implicitly to float. The value is at most 65535, which float
		/// represents exactly.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0L : this._columns[1].NullValue.longValue;
				var nullResult = this._resultColumn.NullValue.floatValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (long)col1[row] % col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (long)col1[row] % col2[row];
			}
		}

		/// <summary>
		/// long converts implicitly and exactly to decimal. For example, 'z' (122) and 7L give 3m.
		/// </summary>
		internal override void Op(char[] col1, long[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0L : this._columns[1].NullValue.longValue;
				var nullResult = this._resultColumn.NullValue.decimalValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (long)col1[row] % col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (long)col1[row] % col2[row];
			}
		}

		/// <summary>
		/// Both operands are widened to long before the remainder, so the result is a 64-bit value.
		/// For example, 100 and -7 give 2L.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				// The int marker defaults to 0 when the second column does not allow nulls. It is
				// only read when the flag is true.
				var null2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				var nullResult = this._resultColumn.NullValue.longValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (long)col1[row] % (long)col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (long)col1[row] % (long)col2[row];
			}
		}

		/// <summary>
		/// char % int is evaluated in int and stored directly. A zero divisor that is not caught as
		/// a null row throws DivideByZeroException.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				var nullResult = this._resultColumn.NullValue.intValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = col1[row] % col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = col1[row] % col2[row];
			}
		}

		/// <summary>
		/// Truncates the int remainder to 16 bits. Values above 32767, possible when the divisor
		/// exceeds the dividend, wrap to negative numbers.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, short[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				var nullResult = this._resultColumn.NullValue.shortValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (short)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (short)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// Truncates the int remainder to its low 8 bits. For example, 130 and 200 give 130, which
		/// is stored as -126.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, sbyte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				var nullResult = this._resultColumn.NullValue.sbyteValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (sbyte)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (sbyte)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// Keeps the low 8 bits of the int remainder. For example, 513 and 1000 give 513, which is
		/// stored as 1.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, byte[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				var nullResult = this._resultColumn.NullValue.byteValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (byte)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (byte)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The int remainder never exceeds the char dividend, so converting it back to char is
		/// lossless.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, char[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				var nullResult = this._resultColumn.NullValue.charValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (char)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (char)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// The int remainder converts implicitly to double.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, double[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				var nullResult = this._resultColumn.NullValue.doubleValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = col1[row] % col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = col1[row] % col2[row];
			}
		}

		/// <summary>
		/// The int remainder converts implicitly to float. It is exact because it is at most 65535.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, float[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				var nullResult = this._resultColumn.NullValue.floatValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = col1[row] % col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = col1[row] % col2[row];
			}
		}

		/// <summary>
		/// The int remainder converts explicitly to decimal, and the result is exact.
		/// </summary>
		internal override void Op(char[] col1, int[] col2, decimal[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? 0 : this._columns[1].NullValue.intValue;
				var nullResult = this._resultColumn.NullValue.decimalValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (decimal)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (decimal)(col1[row] % col2[row]);
			}
		}

		/// <summary>
		/// Both operands are widened to long. For example, 'd' (100) and (short)-30 give 10L,
		/// following the dividend's sign.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, long[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				// The (short) cast lets the conditional expression type as short, so the marker
				// comparison below stays short-to-short.
				var null2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				var nullResult = this._resultColumn.NullValue.longValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (long)col1[row] % (long)col2[row];
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (long)col1[row] % (long)col2[row];
			}
		}

		/// <summary>
		/// char % short is promoted to int, so the (int) cast does not change the value. For
		/// example, 1000 and (short)7 give 6.
		/// </summary>
		internal override void Op(char[] col1, short[] col2, int[] res, int count)
		{
			if (this._allowNull)
			{
				var allowNull1 = this._columns[0].AllowNull;
				var allowNull2 = this._columns[1].AllowNull;
				var null1 = (!allowNull1) ? '\0' : this._columns[0].NullValue.charValue;
				var null2 = (!allowNull2) ? (short)0 : this._columns[1].NullValue.shortValue;
				var nullResult = this._resultColumn.NullValue.intValue;
				for (var row = 0; row < count; row++)
				{
					if ((allowNull1 && null1 == col1[row]) || (allowNull2 && null2 == col2[row]))
					{
						res[row] = nullResult;
						continue;
					}
					res[row] = (int)(col1[row] % col2[row]);
				}
				return;
			}
			for (var row = 0; row < count; row++)
			{
				res[row] = (int)(col1[row] % col2[row]);
			}
		}
	}
}
