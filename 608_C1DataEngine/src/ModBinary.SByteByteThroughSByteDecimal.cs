namespace C1.DataEngine
{
	/// <summary>
	/// Computes the element-wise remainder of col1 by col2 into res, with one overload for each
	/// pairing of an sbyte dividend with a byte, char, double, float or decimal divisor and a
	/// result type. Every overload has the same shape: a null-aware loop and a plain loop, both
	/// stopping at count or on cancellation.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			// When nulls are not allowed, no row is compared with a marker and every row gets a
			// computed remainder.
			if (_allowNull)
			{
				// The column flags and markers are read once before the loop, so the per-row work
				// only compares locals.
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				// This 0 is only a placeholder and is never compared, because the AllowNull flag
				// short-circuits the test first.
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.byteValue : (byte)0);

				// The result marker is read only in this branch, because only this branch can
				// write it.
				double cachedNullValueResultColumn = _resultColumn.NullValue.doubleValue;
				// _cancelled is tested before every row. On cancellation the loop ends, and rows
				// from that index onward keep whatever res already held. A count of zero or less
				// writes nothing, and a count above any array's length throws
				// IndexOutOfRangeException.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// AllowNull must be tested before the marker comparison. When a column has no
					// nulls, its cached marker is a placeholder 0, and a real 0 in that column
					// must not be read as null. Testing for null before the remainder also ensures
					// a divisor holding the marker is never divided.
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// Both operands are promoted to int, so this is an integer remainder with the
					// dividend's sign, converted exactly to double. For example, -7 % 3 = -1. A
					// zero divisor throws DivideByZeroException rather than giving NaN.
					res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// This is the same remainder as the null-aware branch, so a zero divisor
					// throws here for every row.
					res[i] = (col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.byteValue : (byte)0);

				float cachedNullValueResultColumn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The int remainder has a size of at most 128, so it converts to float
					// exactly.
					res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				byte cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.byteValue : (byte)0);

				decimal cachedNullValueResultColumn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The int remainder converts to decimal exactly, so no rounding occurs.
					res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.charValue : (char)0);

				long cachedNullValueResultColumn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The char divisor is promoted to int by its code value. A divisor code of 0
					// throws DivideByZeroException unless the row was already marked null.
					res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.charValue : (char)0);

				int cachedNullValueResultColumn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The int remainder is stored unchanged. Its sign follows the dividend, so -7
					// % 3 = -1.
					res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.charValue : (char)0);

				short cachedNullValueResultColumn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The short cast never loses value, because the remainder lies within the
					// range of the sbyte dividend.
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.charValue : (char)0);

				sbyte cachedNullValueResultColumn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The char divisor takes part as its numeric code. The sbyte cast never loses
					// value, because the remainder's size never exceeds the dividend's.
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.charValue : (char)0);

				byte cachedNullValueResultColumn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// A negative dividend gives a negative remainder, which wraps when narrowed to
					// byte. For example, -7 % 3 = -1 is stored as 255.
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.charValue : (char)0);

				char cachedNullValueResultColumn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					res[i] = (char)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.charValue : (char)0);

				double cachedNullValueResultColumn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The char divisor is promoted to int, and the integer remainder converts
					// exactly to double.
					res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.charValue : (char)0);

				float cachedNullValueResultColumn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				char cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.charValue : (char)0);

				decimal cachedNullValueResultColumn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				// The double marker is compared with ==, so a NaN marker would never match any
				// row.
				double cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.doubleValue : (double)0);

				long cachedNullValueResultColumn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The remainder is computed in double, to which sbyte widens exactly, and the
					// long cast truncates toward zero. For example, 7 % 4.5 = 2.5 is stored as 2.
					// A zero divisor gives NaN here instead of throwing.
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.doubleValue : (double)0);

				int cachedNullValueResultColumn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The int cast truncates toward zero in the same way as the long overload, so
					// -7 % 4.5 = -2.5 is stored as -2.
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.doubleValue : (double)0);

				short cachedNullValueResultColumn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The remainder is truncated toward zero to short, and its size stays below
					// 128.
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.doubleValue : (double)0);

				sbyte cachedNullValueResultColumn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The remainder is truncated toward zero. Its size is below 128, so it fits in
					// sbyte after truncation.
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.doubleValue : (double)0);

				byte cachedNullValueResultColumn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// A negative remainder is truncated toward zero before the byte cast. For
					// example, -7 % 4.5 = -2.5 becomes -2, which lies outside the byte range.
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.doubleValue : (double)0);

				char cachedNullValueResultColumn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.doubleValue : (double)0);

				double cachedNullValueResultColumn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// A zero divisor stores NaN as an ordinary value. It is not replaced by the
					// result column's marker.
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.doubleValue : (double)0);

				float cachedNullValueResultColumn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The double remainder is rounded to float precision. Its size is below both
					// 128 and the divisor's size, so the float range is never exceeded.
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				double cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.doubleValue : (double)0);

				decimal cachedNullValueResultColumn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// Converting the remainder to decimal throws OverflowException when it is NaN,
					// which a zero divisor produces.
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				// The float marker is compared with ==, so a NaN marker would never match.
				float cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.floatValue : (float)0);

				long cachedNullValueResultColumn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// An sbyte widens exactly to float, so the remainder is computed in float and
					// then truncated toward zero to long.
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				float cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.floatValue : (float)0);

				int cachedNullValueResultColumn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					res[i] = (int)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				float cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.floatValue : (float)0);

				short cachedNullValueResultColumn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// This works as in the double overload: the float remainder is truncated
					// toward zero and fits in short.
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				float cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.floatValue : (float)0);

				sbyte cachedNullValueResultColumn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				float cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.floatValue : (float)0);

				byte cachedNullValueResultColumn = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				float cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.floatValue : (float)0);

				char cachedNullValueResultColumn = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// This works as in the double overload: the float remainder is truncated to
					// ushort and then taken as a UTF-16 code unit.
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)(ushort)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				float cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.floatValue : (float)0);

				double cachedNullValueResultColumn = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The float remainder widens exactly to double, so the stored value equals the
					// float result.
					res[i] = (col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				float cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.floatValue : (float)0);

				float cachedNullValueResultColumn = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// A zero divisor gives NaN in float, and NaN is stored as an ordinary value.
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				float cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.floatValue : (float)0);

				decimal cachedNullValueResultColumn = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// Converting to decimal throws OverflowException when the float remainder is
					// NaN, as it is for a zero divisor.
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				decimal cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.decimalValue : (decimal)0);

				long cachedNullValueResultColumn = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// The null test uses the untruncated decimal, so only an exact match with the
					// marker counts as null. A divisor that truncates to the marker's value is
					// still divided.
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The decimal divisor is truncated toward zero to sbyte before the remainder
					// is taken, so 2.9 acts as 2 and -7 gives -7 % 2 = -1. A divisor whose size is
					// below 1 becomes 0 and throws DivideByZeroException, and one outside
					// -128..127 throws OverflowException.
					res[i] = (col1[i] % (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % (sbyte)col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				decimal cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.decimalValue : (decimal)0);

				int cachedNullValueResultColumn = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The truncation to sbyte works as in the long overload. The int result is
					// stored unchanged.
					res[i] = (col1[i] % (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (col1[i] % (sbyte)col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				decimal cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.decimalValue : (decimal)0);

				short cachedNullValueResultColumn = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The short cast cannot lose value, because the remainder's size is at most
					// that of the sbyte dividend, which is 128.
					res[i] = (short)(col1[i] % (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)(col1[i] % (sbyte)col2[i]);
				}
			}
		}

		/// <summary>
		/// Executes mod operation
		/// </summary>
		/// <param name="col1">input column one</param>
		/// <param name="col2">input column two</param>
		/// <param name="res">map to output column</param>
		/// <param name="count">the count of elements in the input columns</param>
		internal override void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cachedAllowNullCol1 = _columns[0].AllowNull;
				bool cachedAllowNullCol2 = _columns[1].AllowNull;
				sbyte cachedNullValueCol1 = (cachedAllowNullCol1 ? _columns[0].NullValue.sbyteValue : (sbyte)0);
				decimal cachedNullValueCol2 = (cachedAllowNullCol2 ? _columns[1].NullValue.decimalValue : (decimal)0);

				sbyte cachedNullValueResultColumn = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((cachedAllowNullCol1 && cachedNullValueCol1 == col1[i]) || (cachedAllowNullCol2 && cachedNullValueCol2 == col2[i]))
					{
						res[i] = cachedNullValueResultColumn;
						continue;
					}

					// The remainder keeps the dividend's sign and its size never exceeds the
					// dividend's, so the sbyte cast never loses value. For example, -128 %
					// (sbyte)100m = -28.
					res[i] = (sbyte)(col1[i] % (sbyte)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)(col1[i] % (sbyte)col2[i]);
				}
			}
		}
	}
}
