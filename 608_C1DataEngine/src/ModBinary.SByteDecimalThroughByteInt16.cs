using System.Runtime.CompilerServices;
using System.Reflection;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Remainder of an sbyte column by a double column into a double column. The sbyte is
		/// widened to double, so the remainder takes the dividend's sign and keeps any fraction: -7
		/// % 2.5 gives -2. A zero divisor gives NaN rather than an exception.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
		{
			// The class-level flag decides whether null markers are checked at all. When it is
			// off, every element is computed, even one that matches a column's marker.
			if (_allowNull)
			{
				// The per-column flags and markers are read once before the loop, so each element
				// only does comparisons. A column that disallows nulls gets a placeholder of 0.
				// Short-circuit evaluation means that placeholder is never compared.
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				// Cancellation is checked before each element. If the loop stops early, res keeps
				// whatever it held from index i onward, and count is not reached.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// An element is computed only when neither input equals its column's marker.
					// If either input matches, the result column's marker is written instead. The
					// sbyte marker is compared after widening, so -1 matches -1.0 exactly.
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = col1[i] % col2[i];
					}
					else
					{
						res[i] = doubleValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The remainder is computed in double and then narrowed, so low-order
						// fraction digits may round away in the float result.
						res[i] = (float)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = floatValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (float)(col1[j] % col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				double nullValue2 = allowNull2 ? _columns[1].NullValue.doubleValue : 0.0;
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// Converting double to decimal throws OverflowException for NaN, which is
						// what a zero divisor produces. A non-null zero in col2 therefore stops
						// the whole batch here.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = decimalValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (decimal)(col1[j] % col2[j]);
				}
			}
		}
#endif

		/// <summary>
		/// With a float divisor the remainder is computed in float and then truncated toward zero
		/// into the integer result, so 7 % 2.5f = 2.0 is stored as 2, and -7 % 2.5f = -2.0 is
		/// stored as -2.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The cast truncates any fraction: 5 % 1.5f = 0.5 is stored as 0.
						res[i] = (long)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = longValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (long)(col1[j] % col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The same truncation applies here; the result is never rounded up, so 9 %
						// 2.75f = 0.75 becomes 0.
						res[i] = (int)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = intValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (int)(col1[j] % col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (short)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = shortValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (short)(col1[j] % col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = sbyteValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (sbyte)(col1[j] % col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// A negative dividend gives a negative remainder, and in an unchecked
						// context the byte cast wraps it: -3 % 5f = -3 ends up as 253.
						res[i] = (byte)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = byteValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (byte)(col1[j] % col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The remainder becomes a char code unit, so a negative remainder wraps in
						// the same way as with byte.
						res[i] = (char)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = charValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (char)(col1[j] % col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = col1[i] % col2[i];
					}
					else
					{
						res[i] = doubleValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (float)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = floatValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (float)(col1[j] % col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				float nullValue2 = allowNull2 ? _columns[1].NullValue.floatValue : 0f;
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// A float NaN from a zero divisor makes the decimal conversion throw, as
						// in the double case.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = decimalValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (decimal)(col1[j] % col2[j]);
				}
			}
		}
#endif

		/// <summary>
		/// Here the decimal divisor is first truncated to sbyte, and integer remainder follows. For
		/// example, 20 % (sbyte)7.9m gives 20 % 7 = 6, not the decimal remainder 4.2. A divisor
		/// outside -128..127 makes the explicit decimal-to-sbyte conversion throw
		/// OverflowException. A divisor that truncates to 0, such as 0.5m, throws
		/// DivideByZeroException.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The null test compares the full decimal value, while the arithmetic uses
					// only the truncated divisor. So a marker of 7.5m does not also exclude 7m.
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The sbyte % sbyte expression is evaluated as int, and its sign follows
						// the dividend: -7 % 3 = -1. The result widens to long without loss.
						res[i] = col1[i] % (sbyte)col2[i];
					}
					else
					{
						res[i] = longValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % (sbyte)col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// For sbyte operands the result always lies within -127..127, so storing
						// it in int never loses data.
						res[i] = col1[i] % (sbyte)col2[i];
						// Skipping the assignment below gives the same effect as the else branches
						// in the sibling overloads.
						continue;
					}
					res[i] = intValue;
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % (sbyte)col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (short)(col1[i] % (sbyte)col2[i]);
					}
					else
					{
						res[i] = shortValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (short)(col1[j] % (sbyte)col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The remainder's magnitude is smaller than both operands, so it fits back
						// into sbyte. The one exception is -128 % -1, which is 0 anyway.
						res[i] = (sbyte)(col1[i] % (sbyte)col2[i]);
					}
					else
					{
						res[i] = sbyteValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (sbyte)(col1[j] % (sbyte)col2[j]);
				}
			}
		}
#endif

		internal override void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// A negative remainder wraps when cast to byte: -5 % 3 = -2 becomes 254.
						res[i] = (byte)(col1[i] % (sbyte)col2[i]);
					}
					else
					{
						res[i] = byteValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (byte)(col1[j] % (sbyte)col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (char)(col1[i] % (sbyte)col2[i]);
					}
					else
					{
						res[i] = charValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (char)(col1[j] % (sbyte)col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = col1[i] % (sbyte)col2[i];
					}
					else
					{
						res[i] = doubleValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % (sbyte)col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The int remainder converts implicitly to float and is exact in this
						// range.
						res[i] = col1[i] % (sbyte)col2[i];
					}
					else
					{
						res[i] = floatValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % (sbyte)col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				sbyte nullValue = allowNull ? _columns[0].NullValue.sbyteValue : ((sbyte)0);
				decimal nullValue2 = allowNull2 ? _columns[1].NullValue.decimalValue : 0m;
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = col1[i] % col2[i];
					}
					else
					{
						res[i] = decimalValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}

		/// <summary>
		/// Remainder of a byte column by a long column. The dividend goes through ulong to long,
		/// which preserves the value 0..255. The dividend is never negative, so the remainder is
		/// never negative either, whatever the divisor's sign: 200 % -7 = 4.
		/// </summary>
		internal override void Op(byte[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The byte marker is compared after widening to long, and the long marker is
					// compared against the raw long value.
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// A zero divisor throws DivideByZeroException, and nothing catches it
						// here. The elements already written stay written. A non-null zero in col2
						// therefore aborts the rest of the batch.
						res[i] = (long)(ulong)col1[i] % col2[i];
					}
					else
					{
						res[i] = longValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (long)(ulong)col1[j] % col2[j];
				}
			}
		}

		internal override void Op(byte[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The remainder is below 256, because it is bounded by the byte dividend,
						// so the int cast never truncates.
						res[i] = (int)((long)(ulong)col1[i] % col2[i]);
					}
					else
					{
						res[i] = intValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (int)((long)(ulong)col1[j] % col2[j]);
				}
			}
		}

		internal override void Op(byte[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (short)((long)(ulong)col1[i] % col2[i]);
					}
					else
					{
						res[i] = shortValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (short)((long)(ulong)col1[j] % col2[j]);
				}
			}
		}

		internal override void Op(byte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// A remainder of 128..255, for example 200 % 300 = 200, wraps when cast to
						// sbyte: 200 becomes -56.
						res[i] = (sbyte)((long)(ulong)col1[i] % col2[i]);
					}
					else
					{
						res[i] = sbyteValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (sbyte)((long)(ulong)col1[j] % col2[j]);
				}
			}
		}

		internal override void Op(byte[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The remainder never exceeds the byte dividend, so it always fits in
						// byte.
						res[i] = (byte)((long)(ulong)col1[i] % col2[i]);
					}
					else
					{
						res[i] = byteValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (byte)((long)(ulong)col1[j] % col2[j]);
				}
			}
		}

		internal override void Op(byte[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (char)((long)(ulong)col1[i] % col2[i]);
					}
					else
					{
						res[i] = charValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (char)((long)(ulong)col1[j] % col2[j]);
				}
			}
		}

		internal override void Op(byte[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The long remainder converts implicitly to double. It is exact, because
						// it is at most 255.
						res[i] = (long)(ulong)col1[i] % col2[i];
					}
					else
					{
						res[i] = doubleValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (long)(ulong)col1[j] % col2[j];
				}
			}
		}

		internal override void Op(byte[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (long)(ulong)col1[i] % col2[i];
					}
					else
					{
						res[i] = floatValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (long)(ulong)col1[j] % col2[j];
				}
			}
		}

		internal override void Op(byte[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				long nullValue2 = allowNull2 ? _columns[1].NullValue.longValue : 0L;
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (decimal)((long)(ulong)col1[i] % col2[i]);
					}
					else
					{
						res[i] = decimalValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (decimal)((long)(ulong)col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// Remainder of a byte column by an int column. The byte is promoted to int, so the same
		/// rules as the long-divisor overloads hold: the result is 0..255, it is non-negative, and
		/// a zero divisor throws.
		/// </summary>
		internal override void Op(byte[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The int remainder widens to long implicitly.
						res[i] = col1[i] % col2[i];
					}
					else
					{
						res[i] = longValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}

		internal override void Op(byte[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = col1[i] % col2[i];
					}
					else
					{
						res[i] = intValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}

		internal override void Op(byte[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The cast to short is lossless because the remainder is at most 255.
						res[i] = (short)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = shortValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (short)(col1[j] % col2[j]);
				}
			}
		}

		internal override void Op(byte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				sbyte sbyteValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The result wraps for remainders above 127, as in the long-divisor sbyte
						// case.
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = sbyteValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (sbyte)(col1[j] % col2[j]);
				}
			}
		}

		internal override void Op(byte[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				byte byteValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = (byte)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = byteValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (byte)(col1[j] % col2[j]);
				}
			}
		}

		internal override void Op(byte[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				char charValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The result is the char code unit 0..255 equal to the remainder.
						res[i] = (char)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = charValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (char)(col1[j] % col2[j]);
				}
			}
		}

		internal override void Op(byte[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				double doubleValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = col1[i] % col2[i];
					}
					else
					{
						res[i] = doubleValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}

		internal override void Op(byte[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				float floatValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = col1[i] % col2[i];
					}
					else
					{
						res[i] = floatValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}

		internal override void Op(byte[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				int nullValue2 = allowNull2 ? _columns[1].NullValue.intValue : 0;
				decimal decimalValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The integer remainder converts to decimal exactly.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = decimalValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (decimal)(col1[j] % col2[j]);
				}
			}
		}

		/// <summary>
		/// Remainder of a byte column by a short column. Both are promoted to int, so the result is
		/// 0..255. A negative short divisor only affects the quotient, not the sign of the
		/// remainder: 10 % -3 = 1.
		/// </summary>
		internal override void Op(byte[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				// A column that disallows nulls gets a placeholder of 0. The short-circuit keeps a
				// real 0 divisor from being treated as null. That divisor then reaches the
				// division and throws.
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : ((short)0);
				long longValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = col1[i] % col2[i];
					}
					else
					{
						res[i] = longValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}

		internal override void Op(byte[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : ((short)0);
				int intValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						res[i] = col1[i] % col2[i];
					}
					else
					{
						res[i] = intValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = col1[j] % col2[j];
				}
			}
		}

		internal override void Op(byte[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull = _columns[0].AllowNull;
				bool allowNull2 = _columns[1].AllowNull;
				byte nullValue = allowNull ? _columns[0].NullValue.byteValue : ((byte)0);
				short nullValue2 = allowNull2 ? _columns[1].NullValue.shortValue : ((short)0);
				short shortValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((!allowNull || nullValue != col1[i]) && (!allowNull2 || nullValue2 != col2[i]))
					{
						// The int result always fits in short here, because it is at most 255.
						res[i] = (short)(col1[i] % col2[i]);
					}
					else
					{
						res[i] = shortValue;
					}
				}
			}
			else
			{
				for (int j = 0; j < count && !_cancelled; j++)
				{
					res[j] = (short)(col1[j] % col2[j]);
				}
			}
		}
	}
}
