using System.Reflection;

namespace C1.DataEngine
{
	/// <summary>
	/// Element-wise division. Each Op overload writes col1[i] / col2[i] into res[i] for i below
	/// count, and the C# types of the three arrays decide how the quotient is computed and
	/// converted. _columns[0] describes col1, _columns[1] describes col2, and _resultColumn
	/// describes res.
	/// </summary>
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class DivBinary : BinaryOperation
	{
		#region Methods
		/// <summary>
		/// Divides int by double and stores the quotient as decimal.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, double[] col2, decimal[] res, int count)
		{
			// When _allowNull is false no row is compared with a marker, so a value equal to a
			// column's null marker is divided like any other.
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				// The 0 placeholder is never compared, because each test is guarded by its
				// AllowNull flag. All three markers are read once here, not per row.
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				double rightNullValue = isRightAllowNulls ? _columns[1].NullValue.doubleValue : 0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				// The loop stops as soon as _cancelled is set, and rows from that index on keep
				// whatever res held before. col1, col2 and res need at least count elements. A
				// count of zero or less writes nothing.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The null test runs before the division, so a row whose divisor equals the
					// right column's null marker never reaches the division and cannot throw, even
					// when that marker is zero.
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						// A null on either side makes the row null, and the result column's own
						// marker is stored rather than an input's.
						res[i] = resultNullValue;
						continue;
					}
					// The int is widened exactly to double for the division. The cast to decimal
					// throws OverflowException when the quotient is infinite or NaN (for example
					// from a 0.0 divisor) or beyond decimal range, and rows before it stay
					// written.
					res[i] = (decimal)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by float into long. col1[i] becomes float first, which is exact only up to
		/// 16777216 in magnitude, so 16777217 / 1f gives 16777216.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				float rightNullValue = isRightAllowNulls ? _columns[1].NullValue.floatValue : 0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// Division runs in float, so a zero divisor yields Infinity or NaN instead of
					// throwing. The cast then truncates toward zero, so -7 / 2f = -3.5f becomes
					// -3.
					res[i] = (long)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by float into int, truncating the float quotient toward zero, so 10 / 4f =
		/// 2.5f stores 2.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				float rightNullValue = isRightAllowNulls ? _columns[1].NullValue.floatValue : 0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (int)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by float into short, truncating toward zero after a float division.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				float rightNullValue = isRightAllowNulls ? _columns[1].NullValue.floatValue : 0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (short)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by float into sbyte, truncating toward zero after a float division.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				float rightNullValue = isRightAllowNulls ? _columns[1].NullValue.floatValue : 0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (sbyte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by float into byte, truncating toward zero after a float division.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				float rightNullValue = isRightAllowNulls ? _columns[1].NullValue.floatValue : 0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (byte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by float into char. The truncated quotient is the UTF-16 code, so 131 / 2f =
		/// 65.5f stores 'A'.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				float rightNullValue = isRightAllowNulls ? _columns[1].NullValue.floatValue : 0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (char)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by float into double.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				float rightNullValue = isRightAllowNulls ? _columns[1].NullValue.floatValue : 0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// There is no cast because the float quotient widens to double, so it keeps
					// only float precision: 1 / 3f stores 0.3333333432674408.
					res[i] = ( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = ( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by float into float, so the cast changes nothing.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				float rightNullValue = isRightAllowNulls ? _columns[1].NullValue.floatValue : 0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (float)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by float into decimal.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				float rightNullValue = isRightAllowNulls ? _columns[1].NullValue.floatValue : 0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// Converting float to decimal throws OverflowException for Infinity or NaN, so
					// a 0f divisor that is not the null marker ends the call.
					res[i] = (decimal)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by a decimal in decimal, truncating the quotient to long.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				decimal rightNullValue = isRightAllowNulls ? _columns[1].NullValue.decimalValue : decimal.Zero;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// The division runs in decimal and the quotient is truncated toward zero, so
					// 7 / 2.9m gives 2. Only a divisor of 0m throws DivideByZeroException.
					res[i] = (long)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by a decimal in decimal into int.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				decimal rightNullValue = isRightAllowNulls ? _columns[1].NullValue.decimalValue : decimal.Zero;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (int)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by a decimal in decimal, narrowing the quotient to short.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				decimal rightNullValue = isRightAllowNulls ? _columns[1].NullValue.decimalValue : decimal.Zero;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// A quotient outside short range throws OverflowException.
					res[i] = (short)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by a decimal in decimal, narrowing the quotient to sbyte.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				decimal rightNullValue = isRightAllowNulls ? _columns[1].NullValue.decimalValue : decimal.Zero;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (sbyte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by a decimal in decimal, narrowing the quotient to byte.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				decimal rightNullValue = isRightAllowNulls ? _columns[1].NullValue.decimalValue : decimal.Zero;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// A quotient outside byte range, such as 300, throws OverflowException.
					res[i] = (byte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by a decimal in decimal, storing the quotient as a char code.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				decimal rightNullValue = isRightAllowNulls ? _columns[1].NullValue.decimalValue : decimal.Zero;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (char)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by a decimal in decimal into double.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				decimal rightNullValue = isRightAllowNulls ? _columns[1].NullValue.decimalValue : decimal.Zero;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// The quotient is a decimal before the conversion, so 7 / 2m stores 3.5.
					res[i] = (double)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by a decimal in decimal into float.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				decimal rightNullValue = isRightAllowNulls ? _columns[1].NullValue.decimalValue : decimal.Zero;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (float)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides int by a decimal in decimal.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(int[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				int leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.intValue : 0;
				decimal rightNullValue = isRightAllowNulls ? _columns[1].NullValue.decimalValue : decimal.Zero;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// The division runs in decimal, so 10 / 4m stores 2.5.
					res[i] = (decimal)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by long into long.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				long rightNullValue = isRightAllowNulls ? _columns[1].NullValue.longValue : 0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// col1[i] is promoted to long. Long division truncates toward zero, and a zero
					// divisor throws DivideByZeroException.
					res[i] = ( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = ( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by long, narrowing the long quotient to int.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, long[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				long rightNullValue = isRightAllowNulls ? _columns[1].NullValue.longValue : 0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (int)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by long, narrowing the long quotient to short.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, long[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				long rightNullValue = isRightAllowNulls ? _columns[1].NullValue.longValue : 0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (short)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by long, narrowing the long quotient to sbyte.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, long[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				long rightNullValue = isRightAllowNulls ? _columns[1].NullValue.longValue : 0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (sbyte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by long, narrowing the long quotient to byte.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, long[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				long rightNullValue = isRightAllowNulls ? _columns[1].NullValue.longValue : 0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (byte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by long, storing the long quotient as a char code.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, long[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				long rightNullValue = isRightAllowNulls ? _columns[1].NullValue.longValue : 0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (char)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by long into double.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, long[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				long rightNullValue = isRightAllowNulls ? _columns[1].NullValue.longValue : 0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// Integer division happens before conversion, so 7 / 2L stores 3.0.
					res[i] = ( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = ( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by long into float. The long quotient is already integral, so -7 / 2L
		/// stores -3f.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, long[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				long rightNullValue = isRightAllowNulls ? _columns[1].NullValue.longValue : 0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = ( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = ( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by long into decimal. The long quotient converts exactly.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, long[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				long rightNullValue = isRightAllowNulls ? _columns[1].NullValue.longValue : 0;
				decimal resultNullValue = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (decimal)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by int into long.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				int rightNullValue = isRightAllowNulls ? _columns[1].NullValue.intValue : 0;
				long resultNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					// Both operands are promoted to int, so the int quotient widens to long
					// without loss, and -7 / 2 gives -3. A zero divisor throws
					// DivideByZeroException.
					res[i] = ( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = ( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by int into int.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				int rightNullValue = isRightAllowNulls ? _columns[1].NullValue.intValue : 0;
				int resultNullValue = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (int)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by int, narrowing the int quotient to short.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				int rightNullValue = isRightAllowNulls ? _columns[1].NullValue.intValue : 0;
				short resultNullValue = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (short)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)( col1[i] / col2[i] );
				}
			}
		}
#endif

		/// <summary>
		/// Divides short by int, narrowing the int quotient to sbyte.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				int rightNullValue = isRightAllowNulls ? _columns[1].NullValue.intValue : 0;
				sbyte resultNullValue = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (sbyte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// Divides short by int, narrowing the int quotient to byte.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				int rightNullValue = isRightAllowNulls ? _columns[1].NullValue.intValue : 0;
				byte resultNullValue = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (byte)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// Divides short by int, storing the int quotient as a char code.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				int rightNullValue = isRightAllowNulls ? _columns[1].NullValue.intValue : 0;
				char resultNullValue = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = (char)( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// Divides short by int into double. The quotient is integral before widening, so 5 / 2
		/// stores 2.0.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				int rightNullValue = isRightAllowNulls ? _columns[1].NullValue.intValue : 0;
				double resultNullValue = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = ( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = ( col1[i] / col2[i] );
				}
			}
		}

		/// <summary>
		/// Divides short by int into float. The quotient is integral before conversion, so 5 / 2
		/// stores 2f.
		/// </summary>
		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool isLeftAllowNulls = _columns[0].AllowNull;
				bool isRightAllowNulls = _columns[1].AllowNull;
				short leftNullValue = isLeftAllowNulls ? _columns[0].NullValue.shortValue : (short)0;
				int rightNullValue = isRightAllowNulls ? _columns[1].NullValue.intValue : 0;
				float resultNullValue = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((isLeftAllowNulls && leftNullValue == col1[i]) || (isRightAllowNulls && rightNullValue == col2[i]))
					{
						res[i] = resultNullValue;
						continue;
					}
					res[i] = ( col1[i] / col2[i] );
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = ( col1[i] / col2[i] );
				}
			}
		}

		#endregion
	}
    
}
