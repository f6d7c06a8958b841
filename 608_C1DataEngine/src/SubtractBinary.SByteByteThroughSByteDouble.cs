namespace C1.DataEngine
{
	/// <summary>
	/// This class performs element-wise col1 - col2 for each pairing of first-column type (sbyte
	/// here), second-column type and result type. Every overload has the same shape: a loop that
	/// checks for missing values, a plain loop, and an early stop on cancellation.
	/// </summary>
	[global::System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class SubtractBinary : C1.DataEngine.BinaryOperation
	{
		/// <summary>
		/// This overload writes col1[i] - col2[i] into res for rows 0 to count - 1. Both operands
		/// are first widened to int by the usual C# promotion.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, short[] col2, long[] res, int count)
		{
			// _allowNull chooses the loop that checks each row for missing values. When it is
			// false, no input is treated as missing, even one equal to a column's NullValue, and
			// no NullValue is read.
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				// A column that does not allow nulls gets a sentinel of zero, but that zero is
				// never compared: the row check tests the column's flag first and short-circuits.
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				short num = (flag2 ? _columns[1].NullValue.@shortValue : ((short)0));
				// All sentinels are read once, before the loop, so later changes to a NullValue do
				// not affect a run that has already started.
				long num2 = _resultColumn.NullValue.@longValue;
				// _cancelled is checked before every row. After a cancellation, rows already done
				// keep their results and the rest of res keeps whatever it held before. A count of
				// zero or less writes nothing. Each array must hold at least count elements, or
				// indexing throws.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// A row is missing when either input equals its column's NullValue, so a real
					// value that happens to equal the sentinel is also treated as missing. The
					// check runs before the subtraction so sentinels never enter the arithmetic.
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						// Every missing row receives the result column's own NullValue. The
						// sentinels of the inputs are not carried over.
						res[i] = num2;
						continue;
					}
					unchecked
					{
						// The int difference here lies in -32895 to 32895 and always fits in long,
						// so unchecked has no effect.
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			// This path does the same arithmetic as the checked path but skips the missing-value
			// test, so input sentinels are subtracted like ordinary values.
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				short num = (flag2 ? _columns[1].NullValue.@shortValue : ((short)0));
				int num2 = _resultColumn.NullValue.@intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = num2;
						continue;
					}
					unchecked
					{
						// The difference always fits in int, so no wrap can occur here.
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				short num = (flag2 ? _columns[1].NullValue.@shortValue : ((short)0));
				short num2 = _resultColumn.NullValue.@shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = num2;
						continue;
					}
					unchecked
					{
						// sbyte minus short lies in -32895 to 32895, which can leave the short
						// range. The unchecked cast wraps it, so 100 - (-32700) = 32800 becomes
						// -32736.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (short)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				short num = (flag2 ? _columns[1].NullValue.@shortValue : ((short)0));
				sbyte b2 = _resultColumn.NullValue.@sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = b2;
						continue;
					}
					unchecked
					{
						// The sbyte cast keeps the low 8 bits of the int difference, so 1 - 300 =
						// -299 becomes -43.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (sbyte)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				short num = (flag2 ? _columns[1].NullValue.@shortValue : ((short)0));
				byte b2 = _resultColumn.NullValue.@byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = b2;
						continue;
					}
					unchecked
					{
						// Negative or large differences wrap modulo 256, so 0 - 1 = -1 becomes
						// 255.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (byte)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				short num = (flag2 ? _columns[1].NullValue.@shortValue : ((short)0));
				char c = _resultColumn.NullValue.@charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = c;
						continue;
					}
					unchecked
					{
						// The char cast keeps the low 16 bits, so 0 - 1 = -1 becomes char 65535.
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (char)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				short num = (flag2 ? _columns[1].NullValue.@shortValue : ((short)0));
				double num2 = _resultColumn.NullValue.@doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = num2;
						continue;
					}
					unchecked
					{
						// The int difference converts to double exactly.
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				short num = (flag2 ? _columns[1].NullValue.@shortValue : ((short)0));
				float num2 = _resultColumn.NullValue.@floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = num2;
						continue;
					}
					unchecked
					{
						// The magnitude is at most 32895, well below 2^24, so the conversion to
						// float is exact.
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				short num = (flag2 ? _columns[1].NullValue.@shortValue : ((short)0));
				decimal num2 = _resultColumn.NullValue.@decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = num2;
						continue;
					}
					unchecked
					{
						// The int difference converts to decimal exactly.
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b2 = (flag2 ? _columns[1].NullValue.@sbyteValue : ((sbyte)0));
				long num = _resultColumn.NullValue.@longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b2 = (flag2 ? _columns[1].NullValue.@sbyteValue : ((sbyte)0));
				int num = _resultColumn.NullValue.@intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b2 = (flag2 ? _columns[1].NullValue.@sbyteValue : ((sbyte)0));
				short num = _resultColumn.NullValue.@shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						// The difference of two sbytes lies in -255 to 255, so this cast never
						// changes the value.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (short)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b2 = (flag2 ? _columns[1].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b3 = _resultColumn.NullValue.@sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = b3;
						continue;
					}
					unchecked
					{
						// Two sbytes subtract in int and may leave the sbyte range. For example
						// 100 - (-100) = 200 wraps to -56.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (sbyte)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b2 = (flag2 ? _columns[1].NullValue.@sbyteValue : ((sbyte)0));
				byte b3 = _resultColumn.NullValue.@byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = b3;
						continue;
					}
					unchecked
					{
						// The result is taken modulo 256, so 5 - 10 = -5 becomes 251.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (byte)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b2 = (flag2 ? _columns[1].NullValue.@sbyteValue : ((sbyte)0));
				char c = _resultColumn.NullValue.@charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = c;
						continue;
					}
					unchecked
					{
						// Negative differences wrap to high char codes, so 0 - 5 becomes 65531.
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (char)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b2 = (flag2 ? _columns[1].NullValue.@sbyteValue : ((sbyte)0));
				double num = _resultColumn.NullValue.@doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b2 = (flag2 ? _columns[1].NullValue.@sbyteValue : ((sbyte)0));
				float num = _resultColumn.NullValue.@floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				sbyte b2 = (flag2 ? _columns[1].NullValue.@sbyteValue : ((sbyte)0));
				decimal num = _resultColumn.NullValue.@decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				byte b2 = (flag2 ? _columns[1].NullValue.@byteValue : ((byte)0));
				long num = _resultColumn.NullValue.@longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				byte b2 = (flag2 ? _columns[1].NullValue.@byteValue : ((byte)0));
				int num = _resultColumn.NullValue.@intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				byte b2 = (flag2 ? _columns[1].NullValue.@byteValue : ((byte)0));
				short num = _resultColumn.NullValue.@shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						// sbyte minus byte lies in -383 to 127, so the short cast never changes
						// the value.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (short)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				byte b2 = (flag2 ? _columns[1].NullValue.@byteValue : ((byte)0));
				sbyte b3 = _resultColumn.NullValue.@sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = b3;
						continue;
					}
					unchecked
					{
						// The difference can reach -383, and the sbyte cast wraps it. For example
						// 0 - 200 = -200 becomes 56.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (sbyte)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				byte b2 = (flag2 ? _columns[1].NullValue.@byteValue : ((byte)0));
				byte b3 = _resultColumn.NullValue.@byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = b3;
						continue;
					}
					unchecked
					{
						// sbyte minus byte is often negative, and the byte cast wraps it. For
						// example 3 - 5 = -2 becomes 254.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (byte)(col1[j] - col2[j]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(sbyte[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				byte b2 = (flag2 ? _columns[1].NullValue.@byteValue : ((byte)0));
				char c = _resultColumn.NullValue.@charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = c;
						continue;
					}
					unchecked
					{
						// The char cast keeps the low 16 bits, so -1 becomes char 65535.
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (char)(col1[j] - col2[j]);
				}
			}
		}
#endif

		internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				byte b2 = (flag2 ? _columns[1].NullValue.@byteValue : ((byte)0));
				double num = _resultColumn.NullValue.@doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				byte b2 = (flag2 ? _columns[1].NullValue.@byteValue : ((byte)0));
				float num = _resultColumn.NullValue.@floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				byte b2 = (flag2 ? _columns[1].NullValue.@byteValue : ((byte)0));
				decimal num = _resultColumn.NullValue.@decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && b2 == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				char c = (flag2 ? _columns[1].NullValue.@charValue : '\0');
				long num = _resultColumn.NullValue.@longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				char c = (flag2 ? _columns[1].NullValue.@charValue : '\0');
				int num = _resultColumn.NullValue.@intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				char c = (flag2 ? _columns[1].NullValue.@charValue : '\0');
				short num = _resultColumn.NullValue.@shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						// The difference lies in -65663 to 127, so the short cast can wrap. For
						// example 10 - 40000 = -39990 becomes 25546.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (short)(col1[j] - col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				char c = (flag2 ? _columns[1].NullValue.@charValue : '\0');
				sbyte b2 = _resultColumn.NullValue.@sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = b2;
						continue;
					}
					unchecked
					{
						// Only the low 8 bits survive, so a char code of 200 subtracted from 0
						// gives -200, which becomes 56.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (sbyte)(col1[j] - col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				char c = (flag2 ? _columns[1].NullValue.@charValue : '\0');
				byte b2 = _resultColumn.NullValue.@byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = b2;
						continue;
					}
					unchecked
					{
						// The low 8 bits are kept, so any difference is taken modulo 256. For
						// example 1 - 2 = -1 becomes 255.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (byte)(col1[j] - col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				char c = (flag2 ? _columns[1].NullValue.@charValue : '\0');
				char c2 = _resultColumn.NullValue.@charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = c2;
						continue;
					}
					unchecked
					{
						// sbyte and char both widen to int, so the difference lies in -65663 to
						// 127 and the char cast keeps only the low 16 bits. For example 10 - 'A'
						// (65) = -55 becomes 65481.
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (char)(col1[j] - col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				char c = (flag2 ? _columns[1].NullValue.@charValue : '\0');
				double num = _resultColumn.NullValue.@doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				char c = (flag2 ? _columns[1].NullValue.@charValue : '\0');
				float num = _resultColumn.NullValue.@floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						// sbyte minus char lies in -65663 to 127, still below 2^24, so the float
						// is exact.
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				char c = (flag2 ? _columns[1].NullValue.@charValue : '\0');
				decimal num = _resultColumn.NullValue.@decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && c == col2[i]))
					{
						res[i] = num;
						continue;
					}
					unchecked
					{
						res[i] = col1[i] - col2[i];
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = col1[j] - col2[j];
				}
			}
		}

		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				// The missing marker of the double column is matched by exact equality, so values
				// within rounding error of it count as present.
				double num = flag2 ? _columns[1].NullValue.@doubleValue : 0.0;
				long num2 = _resultColumn.NullValue.@longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = num2;
						continue;
					}
					unchecked
					{
						// The double difference is truncated toward zero before it is stored, so 5
						// - 2.7 = 2.3 gives 2 and 5 - 7.5 = -2.5 gives -2. In an unchecked context
						// a difference outside the long range, an infinity or a NaN gives an
						// unspecified value instead of throwing.
						res[i] = (long)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (long)(col1[j] - col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				double num = flag2 ? _columns[1].NullValue.@doubleValue : 0.0;
				int num2 = _resultColumn.NullValue.@intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = num2;
						continue;
					}
					unchecked
					{
						// The double difference is truncated toward zero into int, so 3 - 0.5 =
						// 2.5 gives 2. A difference outside the int range, an infinity or a NaN
						// gives an unspecified value here rather than an exception.
						res[i] = (int)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (int)(col1[j] - col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				double num = flag2 ? _columns[1].NullValue.@doubleValue : 0.0;
				short num2 = _resultColumn.NullValue.@shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = num2;
						continue;
					}
					unchecked
					{
						// The double goes straight to short by truncation toward zero. Unlike the
						// integer overloads, an out-of-range difference does not wrap predictably:
						// in an unchecked context the value is unspecified.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (short)(col1[j] - col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				double num = flag2 ? _columns[1].NullValue.@doubleValue : 0.0;
				sbyte b2 = _resultColumn.NullValue.@sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = b2;
						continue;
					}
					unchecked
					{
						// The double is truncated toward zero into sbyte, so 10 - 2.5 = 7.5 gives
						// 7. Differences outside -128 to 127, infinities and NaN give unspecified
						// values.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (sbyte)(col1[j] - col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				double num = flag2 ? _columns[1].NullValue.@doubleValue : 0.0;
				byte b2 = _resultColumn.NullValue.@byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = b2;
						continue;
					}
					unchecked
					{
						// Negative differences such as 1 - 1.5 = -0.5 truncate to 0. A difference
						// below 0 or above 255, an infinity or a NaN gives an unspecified byte.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (byte)(col1[j] - col2[j]);
				}
			}
		}

		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool flag = _columns[0].AllowNull;
				bool flag2 = _columns[1].AllowNull;
				sbyte b = (flag ? _columns[0].NullValue.@sbyteValue : ((sbyte)0));
				double num = flag2 ? _columns[1].NullValue.@doubleValue : 0.0;
				char c = _resultColumn.NullValue.@charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((flag && b == col1[i]) || (flag2 && num == col2[i]))
					{
						res[i] = c;
						continue;
					}
					unchecked
					{
						// The double is truncated toward zero into ushort and then taken as a char
						// code, so 66 - 0.5 = 65.5 becomes 65. A difference outside 0 to 65535 has
						// no defined result here.
						res[i] = (char)(ushort)(col1[i] - col2[i]);
					}
				}
				return;
			}
			for (int j = 0; j < count && !_cancelled; j++)
			{
				unchecked
				{
					res[j] = (char)(ushort)(col1[j] - col2[j]);
				}
			}
		}
	}
}
