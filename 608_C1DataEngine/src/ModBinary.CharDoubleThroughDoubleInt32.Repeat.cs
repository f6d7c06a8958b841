/*
 * Computes the element-wise remainder (%) of two input columns into a result column, with one
 * override of the BinaryOperation hook for each combination of left array type, right array type
 * and result array type. Each override walks the first count positions and writes res[i] from
 * col1[i] % col2[i], using C# numeric promotion and then an explicit cast to the result type. When
 * _allowNull is set, the sentinels of _columns[0], _columns[1] and _resultColumn are read once
 * before the loop, and a row whose operand equals its column's sentinel gets the result sentinel
 * instead of a computed value. When _allowNull is clear, no sentinel is read and every row is
 * computed. The loop checks _cancelled before each row and exits early once it turns true.
 */
#pragma warning disable 1591

namespace C1.DataEngine
{
	#region Mod %
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ModBinary : BinaryOperation
	{
		/// <summary>
		/// char is widened to double before %, the double remainder keeps the sign of the dividend,
		/// and the int cast truncates toward zero: 'A' (65) % 3.5 gives 65 - 18*3.5 = 2.0, which is
		/// stored as 2. A 0.0 divisor yields NaN rather than an exception.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, int[] res, int count)
		{
			// _allowNull picks between the sentinel-aware loop and the plain loop below; on the
			// plain path, values equal to a sentinel are treated as ordinary numbers.
			if (_allowNull)
			{
				// Per-column flags: a column that does not allow nulls never has its values
				// compared, because && short-circuits before the equality test.
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				// The default(char) fallback only gives the local a value; it is never compared
				// while allowNull1 is false.
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				double nv2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				// The result sentinel is read whenever _allowNull is set, even if neither input
				// column allows nulls, so _resultColumn is dereferenced on this path.
				int nvR = _resultColumn.NullValue.intValue;
				// !_cancelled is checked before every row; after cancellation, res from the
				// current index onward keeps whatever it held before the call.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// && binds tighter than ||, so this reads (left is null) or (right is null);
					// either null operand yields nvR and skips the remainder entirely.
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (int)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Same flow with a short result: 'z' (122) % 50.5 gives 122 - 2*50.5 = 21.0, stored as 21.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				double nv2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				// shortValue is the result column's sentinel for this element type; the other
				// overrides read the matching typed member of NullValue.
				short nvR = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// sbyte result: 'A' % 100.0 leaves 65.0, which fits and is stored as 65.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				double nv2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				sbyte nvR = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// byte result: a char of code 200 % 300.0 leaves 200.0, since a dividend smaller than the
		/// divisor is returned unchanged.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				double nv2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				byte nvR = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// char result: 'A' % 33.0 gives 32.0, which the cast turns into the character with code
		/// 32.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				double nv2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				char nvR = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (char)(col1[i] % col2[i]);
		}
		/// <summary>
		/// No cast is needed because char % double is already double, so fractions survive: 'd'
		/// (100) % 7.5 gives 100 - 13*7.5 = 2.5. A 0.0 divisor stores NaN.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				double nv2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				double nvR = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = col1[i] % col2[i];
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = col1[i] % col2[i];
		}
		/// <summary>
		/// The remainder is computed in double precision and only then rounded to float by the
		/// cast.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				double nv2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				float nvR = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (float)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException for NaN or infinity,
		/// so a 0.0 divisor on a non-null row ends the loop with an exception instead of storing a
		/// value.
		/// </summary>
		internal override void Op(char[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				double nv2 = allowNull2 ? _columns[1].NullValue.doubleValue : default(double);
				decimal nvR = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// With a float divisor the char is widened to float and the remainder is computed in float
		/// precision: 'A' % 2.5f gives 65 - 26*2.5 = 0, stored as 0L.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				// The float sentinel of the right column is compared with == against each col2
				// value, so only an exactly equal value counts as null.
				float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				long nvR = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (long)(col1[i] % col2[i]);
		}
		/// <summary>
		/// int result: 'K' (75) % 4.5f gives 75 - 16*4.5 = 3.0f, stored as 3.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				int nvR = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (int)(col1[i] % col2[i]);
		}
		/// <summary>
		/// short result: 'd' (100) % 30f gives 10.0f, stored as 10.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				short nvR = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The remainder takes the dividend's sign, and a char is never negative, so a negative
		/// divisor still gives a non-negative result: 'A' % -4f gives 1.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				sbyte nvR = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// byte result: the value is truncated toward zero, so 'A' % 4.75f = 65 - 13*4.75 = 3.25 is
		/// stored as 3.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				byte nvR = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// char result from a float remainder; 'a' (97) % 32f gives 1.0f, stored as the character
		/// with code 1.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				char nvR = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (char)(col1[i] % col2[i]);
		}
		/// <summary>
		/// The cast widens a remainder that was already computed in float, so the stored double
		/// carries float rounding rather than double precision.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				double nvR = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (double)(col1[i] % col2[i]);
		}
		/// <summary>
		/// char % float is already float, so the cast does not change the value; a 0f divisor
		/// stores NaN.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				float nvR = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (float)(col1[i] % col2[i]);
		}
		/// <summary>
		/// As with the double inputs, converting a NaN or infinite float remainder to decimal
		/// throws OverflowException.
		/// </summary>
		internal override void Op(char[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				float nv2 = allowNull2 ? _columns[1].NullValue.floatValue : default(float);
				decimal nvR = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A decimal divisor makes char convert implicitly to decimal and the remainder is exact;
		/// 'A' % 7m gives 2m, stored as 2. A zero decimal divisor on a non-null row throws
		/// DivideByZeroException from the % itself, before any cast.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				// 0m is only a placeholder for a column without nulls; it is never compared
				// because allowNull2 guards the test.
				decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				long nvR = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (long)(col1[i] % col2[i]);
		}
		/// <summary>
		/// int result: 'A' % 2.5m gives exactly 0m, so 0 is stored.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				int nvR = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (int)(col1[i] % col2[i]);
		}
		/// <summary>
		/// short result: the decimal-to-short explicit conversion truncates toward zero, so 'A' %
		/// 6.4m = 65 - 10*6.4 = 1.0m becomes 1.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				short nvR = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// sbyte result: the explicit decimal conversion is checked and throws OverflowException if
		/// the remainder does not fit in -128..127.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				sbyte nvR = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// byte result: 'A' % 40m gives 25m, stored as 25.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				byte nvR = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// For a char dividend the remainder lies between 0 and the char's own code, so converting
		/// it back to char stays in range.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				char nvR = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (char)(col1[i] % col2[i]);
		}
		/// <summary>
		/// double result: the exact decimal remainder is converted to the nearest double, so 'A' %
		/// 0.3m = 0.2m is stored as the double closest to 0.2.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				double nvR = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (double)(col1[i] % col2[i]);
		}
		/// <summary>
		/// float result: the exact decimal remainder is rounded to the nearest float.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				float nvR = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (float)(col1[i] % col2[i]);
		}
		/// <summary>
		/// Result and operation are both decimal, so the cast does not change the value; 'A' % 0.3m
		/// gives 65 - 216*0.3 = 0.2m exactly.
		/// </summary>
		internal override void Op(char[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				char nv1 = allowNull1 ? _columns[0].NullValue.charValue : default(char);
				decimal nv2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				decimal nvR = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// A long divisor is converted to double, which is exact only up to 2^53 in magnitude. The
		/// sign follows the dividend and the cast truncates toward zero: -7.5 % 2 gives -1.5,
		/// stored as -1.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				// default(long) is only a placeholder and is never compared while allowNull2 is
				// false.
				long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
				long nvR = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (long)(col1[i] % col2[i]);
		}
		/// <summary>
		/// int result: 10.75 % 4 gives 2.75, stored as 2.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
				int nvR = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (int)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (int)(col1[i] % col2[i]);
		}
		/// <summary>
		/// short result: 1000.5 % 300 gives 100.5, stored as 100.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
				short nvR = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (short)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (short)(col1[i] % col2[i]);
		}
		/// <summary>
		/// sbyte result: -130.0 % 200 gives -130.0 because the dividend is smaller in magnitude
		/// than the divisor; that value lies outside sbyte, and the unchecked conversion does not
		/// throw.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
				sbyte nvR = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (sbyte)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (sbyte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// byte result: 9.9 % 5 gives 4.9, stored as 4 after truncation.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
				byte nvR = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (byte)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (byte)(col1[i] % col2[i]);
		}
		/// <summary>
		/// char result: 97.5 % 100 gives 97.5, stored as the character with code 97.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
				char nvR = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (char)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (char)(col1[i] % col2[i]);
		}
		/// <summary>
		/// double result: the cast does not change the value, so fractions survive: 7.25 % 2 gives
		/// 1.25. A zero long divisor becomes 0.0 and stores NaN.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
				double nvR = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (double)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (double)(col1[i] % col2[i]);
		}
		/// <summary>
		/// float result: the remainder is computed in double and then rounded to float.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
				float nvR = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (float)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (float)(col1[i] % col2[i]);
		}
		/// <summary>
		/// decimal result: a NaN or infinite remainder, for example from a zero divisor or an
		/// infinite dividend, makes the conversion throw OverflowException.
		/// </summary>
		internal override void Op(double[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				long nv2 = allowNull2 ? _columns[1].NullValue.longValue : default(long);
				decimal nvR = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (decimal)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (decimal)(col1[i] % col2[i]);
		}

		/// <summary>
		/// An int divisor converts to double exactly, so only the double dividend limits precision:
		/// 10.5 % 4 gives 2.5, stored as 2L.
		/// </summary>
		internal override void Op(double[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				double nv1 = allowNull1 ? _columns[0].NullValue.doubleValue : default(double);
				// default(int) is only a placeholder when the right column disallows nulls; the &&
				// guard keeps it out of the comparison.
				int nv2 = allowNull2 ? _columns[1].NullValue.intValue : default(int);
				long nvR = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && nv1 == col1[i] || allowNull2 && nv2 == col2[i])
						res[i] = nvR;
					else
						res[i] = (long)(col1[i] % col2[i]);
				}	
			}
			else
				for (int i = 0; i < count && !_cancelled; i++)
				    res[i] = (long)(col1[i] % col2[i]);
		}
	}
	#endregion

}
