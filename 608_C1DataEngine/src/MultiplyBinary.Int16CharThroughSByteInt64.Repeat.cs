/*
 * Multiplies two columns element by element, with one overload for each combination of left, right
 * and result element type. Which overload runs is decided by the static types of the three arrays.
 * Each overload writes the first count products into res, converting each product to the result
 * type. When _allowNull is set, each overload first reads the null sentinels from _columns[0],
 * _columns[1] and _resultColumn. It then writes the result sentinel for any row where an operand
 * equals its column's sentinel. _cancelled is tested before each row, so a cancelled run stops
 * early.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Provides multiplication functionality for binary operation.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class MultiplyBinary : BinaryOperation
	{
		// operations on the same data types should produce the result of that same data type
		// do not use the operators, because if we just multiply short + short, the result will be int
		// in C#, there is no implicit conversion from int to short.  So, we have to cast them explicitly
		// like: (short)(val1 * val2)

		internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
		{
			// When _allowNull is false the plain loop at the bottom runs and no NullValue is read,
			// so sentinel values sitting in the operands are multiplied like ordinary numbers.
			if (_allowNull)
			{
				// Nullability is read once into locals rather than on every row; _columns[0]
				// describes col1 and _columns[1] describes col2.
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				// For a column that does not allow nulls the zero placeholder is never compared,
				// because the nullable flag on the left of && short-circuits the test; a real zero
				// in that column is therefore multiplied normally.
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				char nullValue2 = nullable2 ? _columns[1].NullValue.charValue : '\0';
				// The result sentinel is taken in the result's own type and written for null rows
				// without checking whether the result column itself reports AllowNull.
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				// _cancelled is tested before each row, so after cancellation res[i] and the
				// entries after it keep whatever they held before, and the caller cannot tell from
				// this method how far it got. count must not exceed any of the three array lengths
				// or indexing throws IndexOutOfRangeException; zero or a negative count writes
				// nothing.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A row is null if either operand equals its sentinel. Example with col1
					// sentinel -1: col1[i] = -1 gives nullResult. col1[i] = 3 and col2[i] = 'A'
					// give 3 * 65 = 195, because short and char both promote to int and int
					// converts to decimal implicitly.
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				// The int product of a short and a char cannot overflow: the extremes 32767 *
				// 65535 = 2,147,385,345 and -32768 * 65535 = -2,147,450,880 both fit in int.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// short * double is computed in double, and the cast to long truncates toward zero: 3 *
		/// 2.5 = 7.5 gives 7, and 3 * -2.5 gives -7. In an unchecked context a product outside long
		/// range gives an unspecified value rather than an exception.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				// The double sentinel is matched with exact ==, so a value that differs from it
				// only by rounding is treated as data, not null.
				double nullValue2 = nullable2 ? _columns[1].NullValue.doubleValue : 0d;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Same truncation as the long overload; for example 7 * 1.9 = 13.3 stores 13.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				double nullValue2 = nullable2 ? _columns[1].NullValue.doubleValue : 0d;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The double product is truncated straight to short. 1000 * 40.5 = 40500 is outside
		/// -32768..32767, so in an unchecked context the stored value is unspecified rather than
		/// wrapped.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				double nullValue2 = nullable2 ? _columns[1].NullValue.doubleValue : 0d;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// sbyte holds -128..127; 10 * 12.5 = 125 stores 125, while 10 * 12.9 = 129 is out of range
		/// and, unchecked, yields an unspecified value.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				double nullValue2 = nullable2 ? _columns[1].NullValue.doubleValue : 0d;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Truncation happens toward zero before the range applies, so 2 * -0.4 = -0.8 stores 0 in
		/// byte rather than failing.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				double nullValue2 = nullable2 ? _columns[1].NullValue.doubleValue : 0d;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The truncated product is stored as a UTF-16 code unit; 5 * 13.1 = 65.5 truncates to 65,
		/// which is 'A'.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				double nullValue2 = nullable2 ? _columns[1].NullValue.doubleValue : 0d;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// No cast is needed: short converts exactly to double, so the only rounding is that of the
		/// double multiplication itself.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				double nullValue2 = nullable2 ? _columns[1].NullValue.doubleValue : 0d;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The double product is rounded to the nearest float; magnitudes beyond float range become
		/// infinity instead of throwing.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				double nullValue2 = nullable2 ? _columns[1].NullValue.doubleValue : 0d;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The explicit double-to-decimal conversion throws OverflowException for NaN, infinities
		/// or magnitudes beyond decimal range. One such row ends the loop with the earlier res
		/// entries already written.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				double nullValue2 = nullable2 ? _columns[1].NullValue.doubleValue : 0d;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// short * float is computed in float, since short converts to float exactly. float carries
		/// a 24-bit significand, so products above 16,777,216 may already be rounded before the
		/// truncation to long.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				// As for col1, the float placeholder zero is unused unless col2 allows nulls.
				float nullValue2 = nullable2 ? _columns[1].NullValue.floatValue : 0f;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Truncation toward zero from the float product: 4 * 2.75f = 11.0 stores 11.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				float nullValue2 = nullable2 ? _columns[1].NullValue.floatValue : 0f;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// float product truncated to short; products outside short range give an unspecified value
		/// in an unchecked context.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				float nullValue2 = nullable2 ? _columns[1].NullValue.floatValue : 0f;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// sbyte result: 3 * 42.5f = 127.5 truncates to 127, the top of the range; larger
		/// magnitudes are unspecified.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				float nullValue2 = nullable2 ? _columns[1].NullValue.floatValue : 0f;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// byte result: products between -1 and 0, such as -0.5, truncate to 0 and fit.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				float nullValue2 = nullable2 ? _columns[1].NullValue.floatValue : 0f;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The float product truncated to a char code unit: 2 * 33f = 66 stores 'B'.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				float nullValue2 = nullable2 ? _columns[1].NullValue.floatValue : 0f;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The multiplication happens in float and only the finished product widens to double, so
		/// the stored value keeps float rounding, not double precision.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				float nullValue2 = nullable2 ? _columns[1].NullValue.floatValue : 0f;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// short converts to float exactly, so the float product needs no cast.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				float nullValue2 = nullable2 ? _columns[1].NullValue.floatValue : 0f;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The float-to-decimal conversion throws OverflowException for NaN, infinity or values
		/// beyond decimal range, stopping the loop at that row.
		/// </summary>
		internal override void Op(short[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				float nullValue2 = nullable2 ? _columns[1].NullValue.floatValue : 0f;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// col2[i] is cast to short before multiplying: the cast drops any fractional part and
		/// throws OverflowException when the value lies outside -32768..32767. The two shorts then
		/// multiply as int, and the int converts implicitly to long.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				// decimal == compares numeric value and ignores scale, so a stored 1.0m matches a
				// sentinel of 1m.
				decimal nullValue2 = nullable2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * (short)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * (short)col2[i];
			}
		}

		/// <summary>
		/// The int product of two shorts fits in int, so this overload stores it without a further
		/// cast.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal nullValue2 = nullable2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * (short)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * (short)col2[i];
			}
		}

		/// <summary>
		/// The int product is narrowed to short, which wraps in an unchecked context: 200 * 200 =
		/// 40000 stores 40000 - 65536 = -25536.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal nullValue2 = nullable2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] * (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * (short)col2[i]);
			}
		}

		/// <summary>
		/// Narrowing to sbyte keeps the low 8 bits: 20 * 15 = 300 stores 300 - 256 = 44.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal nullValue2 = nullable2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] * (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * (short)col2[i]);
			}
		}

		/// <summary>
		/// Narrowing to byte keeps the low 8 bits, so a negative product wraps: -1 * 1 = -1 stores
		/// 255.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal nullValue2 = nullable2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] * (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * (short)col2[i]);
			}
		}

		internal override void Op(short[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal nullValue2 = nullable2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] * (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * (short)col2[i]);
			}
		}

		/// <summary>
		/// The whole product stays in decimal until the final conversion, so col2's fraction takes
		/// part in it. A decimal multiply near decimal.MaxValue throws OverflowException.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal nullValue2 = nullable2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (double)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product converts implicitly to float, which is exact only up to 16,777,216 in
		/// magnitude.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal nullValue2 = nullable2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				float nullResult = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * (short)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * (short)col2[i];
			}
		}

		/// <summary>
		/// short promotes to decimal, so the product is computed and stored in decimal with no
		/// narrowing; OverflowException is possible only when the product exceeds decimal range.
		/// </summary>
		internal override void Op(short[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				short nullValue1 = nullable1 ? _columns[0].NullValue.shortValue : (short)0;
				decimal nullValue2 = nullable2 ? _columns[1].NullValue.decimalValue : decimal.Zero;
				decimal nullResult = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// sbyte promotes to long, and the long product wraps without error in an unchecked context
		/// once it passes long range.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				sbyte nullValue1 = nullable1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				// The long placeholder zero is compared only when col2 allows nulls.
				long nullValue2 = nullable2 ? _columns[1].NullValue.longValue : 0L;
				long nullResult = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The long product keeps its low 32 bits: -2 * 3,000,000,000 = -6,000,000,000 stores
		/// -1,705,032,704.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				sbyte nullValue1 = nullable1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long nullValue2 = nullable2 ? _columns[1].NullValue.longValue : 0L;
				int nullResult = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The long product keeps its low 16 bits: 1000 * 70 = 70000 stores 70000 - 65536 = 4464.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				sbyte nullValue1 = nullable1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long nullValue2 = nullable2 ? _columns[1].NullValue.longValue : 0L;
				short nullResult = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The long product keeps its low 8 bits: -3 * 50 = -150 stores -150 + 256 = 106.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				sbyte nullValue1 = nullable1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long nullValue2 = nullable2 ? _columns[1].NullValue.longValue : 0L;
				sbyte nullResult = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The long product keeps its low 8 bits: 2 * 200 = 400 stores 400 - 256 = 144.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				sbyte nullValue1 = nullable1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long nullValue2 = nullable2 ? _columns[1].NullValue.longValue : 0L;
				byte nullResult = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The long product keeps its low 16 bits as a code unit: 3 * 22 = 66 stores 'B'.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				sbyte nullValue1 = nullable1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long nullValue2 = nullable2 ? _columns[1].NullValue.longValue : 0L;
				char nullResult = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The long product converts implicitly to double, which is exact only up to 2^53 in
		/// magnitude; larger products are rounded.
		/// </summary>
		internal override void Op(sbyte[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nullable1 = _columns[0].AllowNull;
				bool nullable2 = _columns[1].AllowNull;
				sbyte nullValue1 = nullable1 ? _columns[0].NullValue.sbyteValue : (sbyte)0;
				long nullValue2 = nullable2 ? _columns[1].NullValue.longValue : 0L;
				double nullResult = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nullable1 && nullValue1 == col1[i]) || (nullable2 && nullValue2 == col2[i]))
						res[i] = nullResult;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = col1[i] * col2[i];
			}
		}
	}
}
