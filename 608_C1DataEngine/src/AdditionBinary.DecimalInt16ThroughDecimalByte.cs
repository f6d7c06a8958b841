namespace C1.DataEngine
{
	/// <summary>
	/// Adds two input columns element by element into a result column, with one overload for each
	/// mix of input and result types. The attributes keep the type and its members out of renaming,
	/// so the class can still be found by name through reflection. Every overload writes only
	/// res[0..count). It trusts all three arrays to hold at least count items, and with count 0 or
	/// less it writes nothing.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Float plus decimal. The decimal is cast down to float and the sum is done in float, so
		/// the decimal's precision is lost before the result is widened back. For example, decimal
		/// 0.1 becomes about 0.100000001. Casting the float sum to decimal throws OverflowException
		/// when the sum is NaN, infinite or beyond decimal's range.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(float[] col1, decimal[] col2, decimal[] res, int count)
		{
			// _allowNull picks the slower loop that tests each row for null markers. When it is
			// false, the fast loop adds every row, and stored marker values are added as if they
			// were real numbers.
			if (_allowNull)
			{
				// Each input's flag is read once before the loop. A column that does not allow
				// null gets 0 as its marker, but the flag is tested first, so a real 0 in that
				// column is never taken as null.
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				// A NaN marker never matches, because NaN == NaN is false in C#. Under such a
				// marker, null rows get added instead of turned into the result marker.
				float fixedValue1 = fixed1 ? _columns[0].NullValue.floatValue : 0;
				decimal fixedValue2 = fixed2 ? _columns[1].NullValue.decimalValue : 0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				// Cancellation is checked before every row. If the loop stops early, rows from
				// that point on keep whatever res held before, so a cancelled result is only
				// partly written.
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// Null is found by comparing values, so a real value equal to its column's
					// marker is treated as null too. Either input being null makes the result
					// null.
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (decimal)(col1[i] + (float)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)(col1[i] + (float)col2[i]);
			}
		}
#endif

		/// <summary>
		/// In the decimal-with-long overloads, the decimal is first truncated toward zero to long,
		/// for example 2.9 to 2 and -2.9 to -2. That conversion throws OverflowException if the
		/// decimal is outside long's range. The long addition can wrap silently in the default
		/// unchecked context.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				long fixedValue2 = fixed2 ? _columns[1].NullValue.longValue : 0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// Decimal equality compares values and ignores scale, so 1.0 and 1.00 both
					// match a marker of 1.
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (long)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (long)col1[i] + col2[i];
			}
		}
#endif

		/// <summary>
		/// The long sum is narrowed to int. In the default unchecked context this keeps the low 32
		/// bits, so a sum of 2147483648 becomes -2147483648.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				long fixedValue2 = fixed2 ? _columns[1].NullValue.longValue : 0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (int)((long)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (int)((long)col1[i] + col2[i]);
			}
		}
#endif

		/// <summary>
		/// Narrowing to short keeps the low 16 bits. For example, a sum of 40000 is stored as
		/// -25536.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				long fixedValue2 = fixed2 ? _columns[1].NullValue.longValue : 0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (short)((long)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (short)((long)col1[i] + col2[i]);
			}
		}
#endif

		/// <summary>
		/// Narrowing to sbyte keeps the low 8 bits. For example, 200 is stored as -56.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				long fixedValue2 = fixed2 ? _columns[1].NullValue.longValue : 0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (sbyte)((long)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)((long)col1[i] + col2[i]);
			}
		}
#endif

		/// <summary>
		/// Narrowing to byte keeps the low 8 bits. For example, 300 is stored as 44 and -1 is
		/// stored as 255.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				long fixedValue2 = fixed2 ? _columns[1].NullValue.longValue : 0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (byte)((long)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (byte)((long)col1[i] + col2[i]);
			}
		}
#endif

		/// <summary>
		/// The char result takes the low 16 bits of the sum as a code unit. For example, -1 becomes
		/// U+FFFF.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				long fixedValue2 = fixed2 ? _columns[1].NullValue.longValue : 0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (char)((long)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (char)((long)col1[i] + col2[i]);
			}
		}
#endif

		/// <summary>
		/// Long to double is exact only up to 2^53 in magnitude. Larger sums are rounded to the
		/// nearest value double can hold.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				long fixedValue2 = fixed2 ? _columns[1].NullValue.longValue : 0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (long)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (long)col1[i] + col2[i];
			}
		}
#endif

		/// <summary>
		/// Long to float is exact only up to 2^24 (16777216) in magnitude. For example, 16777217 is
		/// stored as 16777216.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				long fixedValue2 = fixed2 ? _columns[1].NullValue.longValue : 0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (long)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (long)col1[i] + col2[i];
			}
		}
#endif

		/// <summary>
		/// The truncation happens before the addition, so the fraction is dropped even though the
		/// result column is decimal. For example, 2.7 plus 1 gives 3, not 3.7.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				long fixedValue2 = fixed2 ? _columns[1].NullValue.longValue : 0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (decimal)((long)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)((long)col1[i] + col2[i]);
			}
		}
#endif
		
		/// <summary>
		/// In the decimal-with-int overloads, the decimal is cast to int. That truncates toward
		/// zero and throws OverflowException outside the int range, even when the result column is
		/// long. The int sum is done in 32 bits and can wrap before it is widened to long.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				int fixedValue2 = fixed2 ? _columns[1].NullValue.intValue : 0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (int)col1[i] + col2[i];
				}
			}
			else
			{
				// This line does the same cast as the null-aware loop, so a decimal beyond int's
				// range throws here too.
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (int)col1[i] + col2[i];
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				int fixedValue2 = fixed2 ? _columns[1].NullValue.intValue : 0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (int)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (int)col1[i] + col2[i];
			}
		}
#endif

		/// <summary>
		/// The int sum is narrowed to short, keeping the low 16 bits. For example, 70000 is stored
		/// as 4464.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				int fixedValue2 = fixed2 ? _columns[1].NullValue.intValue : 0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (short)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (short)((int)col1[i] + col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				int fixedValue2 = fixed2 ? _columns[1].NullValue.intValue : 0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (sbyte)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)((int)col1[i] + col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				int fixedValue2 = fixed2 ? _columns[1].NullValue.intValue : 0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (byte)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (byte)((int)col1[i] + col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				int fixedValue2 = fixed2 ? _columns[1].NullValue.intValue : 0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (char)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (char)((int)col1[i] + col2[i]);
			}
		}
#endif

		/// <summary>
		/// The sum is an int, so it fits in a double exactly, and any wrap has already happened in
		/// 32 bits.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				int fixedValue2 = fixed2 ? _columns[1].NullValue.intValue : 0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (int)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (int)col1[i] + col2[i];
			}
		}
#endif

		/// <summary>
		/// An int sum above 2^24 in magnitude is rounded to the nearest value float can hold.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				int fixedValue2 = fixed2 ? _columns[1].NullValue.intValue : 0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (int)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (int)col1[i] + col2[i];
			}
		}
#endif

		/// <summary>
		/// The fraction of the decimal is dropped before adding. For example, 5.5 plus 1 gives 6.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				int fixedValue2 = fixed2 ? _columns[1].NullValue.intValue : 0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (decimal)((int)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)((int)col1[i] + col2[i]);
			}
		}
#endif
		
		/// <summary>
		/// In the decimal-with-short overloads, the decimal is cast to short. This throws
		/// OverflowException for values outside -32768..32767 and truncates toward zero. C# then
		/// adds the two shorts as int, so the sum itself cannot wrap before it is stored.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				short fixedValue2 = fixed2 ? _columns[1].NullValue.shortValue : (short)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (short)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (short)col1[i] + col2[i];
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				short fixedValue2 = fixed2 ? _columns[1].NullValue.shortValue : (short)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (short)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (short)col1[i] + col2[i];
			}
		}
#endif

		/// <summary>
		/// The int sum of two shorts can exceed short's range. For example, 30000 plus 30000 is
		/// 60000, which is stored as -5536.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				short fixedValue2 = fixed2 ? _columns[1].NullValue.shortValue : (short)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (short)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (short)((short)col1[i] + col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				short fixedValue2 = fixed2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (sbyte)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)((short)col1[i] + col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				short fixedValue2 = fixed2 ? _columns[1].NullValue.shortValue : (short)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (byte)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (byte)((short)col1[i] + col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				short fixedValue2 = fixed2 ? _columns[1].NullValue.shortValue : (short)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (char)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (char)((short)col1[i] + col2[i]);
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(decimal[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				short fixedValue2 = fixed2 ? _columns[1].NullValue.shortValue : (short)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (short)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (short)col1[i] + col2[i];
			}
		}
#endif

		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				short fixedValue2 = fixed2 ? _columns[1].NullValue.shortValue : (short)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (short)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (short)col1[i] + col2[i];
			}
		}

		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				short fixedValue2 = fixed2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (decimal)((short)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)((short)col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// In the decimal-with-sbyte overloads, the decimal must fit in -128..127 after truncation,
		/// or OverflowException is thrown, whatever the result type is. For example, 200.0 throws
		/// even into a long result.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte fixedValue2 = fixed2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (sbyte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)col1[i] + col2[i];
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte fixedValue2 = fixed2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (sbyte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)col1[i] + col2[i];
			}
		}
		
		/// <summary>
		/// The sum of two sbytes lies in -256..254, so it always fits in short without wrapping.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte fixedValue2 = fixed2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (short)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (short)((sbyte)col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The sum can leave sbyte's range. For example, 100 plus 100 is 200, which is stored as
		/// -56.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte fixedValue2 = fixed2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (sbyte)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)((sbyte)col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// A negative sum wraps into byte's range. For example, -1 is stored as 255.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte fixedValue2 = fixed2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte nullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (byte)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (byte)((sbyte)col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// A negative sum gives a high code unit. For example, -2 becomes U+FFFE.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte fixedValue2 = fixed2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char nullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (char)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (char)((sbyte)col1[i] + col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte fixedValue2 = fixed2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double nullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (sbyte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)col1[i] + col2[i];
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte fixedValue2 = fixed2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float nullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (sbyte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)col1[i] + col2[i];
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				sbyte fixedValue2 = fixed2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal nullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (decimal)((sbyte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (decimal)((sbyte)col1[i] + col2[i]);
			}
		}
		
		/// <summary>
		/// In the decimal-with-byte overloads, the decimal must lie in 0..255 after truncation, or
		/// OverflowException is thrown. A small negative value such as -0.5 truncates to 0 and does
		/// not throw. The sum of two bytes is at most 510.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				byte fixedValue2 = fixed2 ? _columns[1].NullValue.byteValue : (byte)0;
				long nullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (byte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (byte)col1[i] + col2[i];
			}
		}

		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				byte fixedValue2 = fixed2 ? _columns[1].NullValue.byteValue : (byte)0;
				int nullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (byte)col1[i] + col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (byte)col1[i] + col2[i];
			}
		}
		
		/// <summary>
		/// The sum of two bytes, at most 510, always fits in short.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				byte fixedValue2 = fixed2 ? _columns[1].NullValue.byteValue : (byte)0;
				short nullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (short)((byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (short)((byte)col1[i] + col2[i]);
			}
		}
		
		/// <summary>
		/// Sums from 128 to 510 wrap when narrowed to sbyte. For example, 128 is stored as -128.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool fixed1 = _columns[0].AllowNull;
				bool fixed2 = _columns[1].AllowNull;
				decimal fixedValue1 = fixed1 ? _columns[0].NullValue.decimalValue : 0;
				byte fixedValue2 = fixed2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte nullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((fixed1 && fixedValue1 == col1[i]) || (fixed2 && fixedValue2 == col2[i])) res[i] = nullValue;
					else res[i] = (sbyte)((byte)col1[i] + col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i) res[i] = (sbyte)((byte)col1[i] + col2[i]);
			}
		}
	}
}
