namespace C1.DataEngine
{
	// modulo
#if REPEATED_MEMBER
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	internal partial class ModBinary : BinaryOperation
	{
		#region inner span operations

		/// <summary>
		/// This overload computes the remainder of a short column by an int column into sbyte, row
		/// by row over the first count rows. Every overload in the class follows the same pattern:
		/// an optional marker check, then %, then a cast to the result type.
		/// </summary>
#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, sbyte[] res, int count)
		{
			// _allowNull selects a branch once per call. When it is false no markers are checked
			// anywhere, and values that would equal a marker are divided like any other.
			if (_allowNull)
			{
				// Each input column's own AllowNull decides whether its marker is read. The 0
				// assigned when a column disallows nulls is never compared, because the cna flag
				// short-circuits the test below.
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				int null2 = cna2 ? _columns[1].NullValue.intValue : 0;
				// resNull is read once from the result column and written to every row where
				// either input matches its marker. It is never derived from the inputs.
				sbyte resNull = _resultColumn.NullValue.sbyteValue;

				// _cancelled is read before each row. Once it is set, rows i through count-1 keep
				// whatever res held before. A count of zero or less writes nothing, and all three
				// arrays need at least count elements.
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// The marker test runs before the division, so a marked row never divides. If
					// col2's marker is 0, rows holding 0 in col2 are written as resNull and never
					// reach the remainder, so they cannot throw.
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// Both operands are promoted to int, and the remainder takes the
						// dividend's sign: -7 % 3 is -1 and 7 % -3 is 1. A 0 in col2 on an
						// unmarked row throws DivideByZeroException, leaving earlier rows written
						// and later rows untouched. Outside a checked context the sbyte cast keeps
						// the low eight bits, so 300 % 1000 = 300 stores 44.
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					// This loop checks no markers, so every row is divided. That includes rows
					// whose values would equal a marker, and any 0 in col2 throws
					// DivideByZeroException.
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				int null2 = cna2 ? _columns[1].NullValue.intValue : 0;
				byte resNull = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// Outside a checked context a negative remainder wraps in the byte cast,
						// so -7 % 5 = -2 stores 254. Non-negative remainders up to 255 keep their
						// value.
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				int null2 = cna2 ? _columns[1].NullValue.intValue : 0;
				char resNull = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				int null2 = cna2 ? _columns[1].NullValue.intValue : 0;
				double resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The int remainder converts to double exactly, because its magnitude is
						// at most 32768.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
#endif

#if REPEATED_MEMBER
		internal override void Op(short[] col1, int[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				int null2 = cna2 ? _columns[1].NullValue.intValue : 0;
				float resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The float result is exact, because every remainder here has a magnitude
						// of at most 32768, well inside float's 24-bit integer range.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}
#endif

		internal override void Op(short[] col1, int[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				int null2 = cna2 ? _columns[1].NullValue.intValue : 0;
				decimal resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// Converting the int remainder to decimal is exact; no rounding happens.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// These overloads divide a short column by a short column into each supported result type.
		/// Both operands are widened to int first.
		/// </summary>
		internal override void Op(short[] col1, short[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0, null2 = cna2 ? _columns[1].NullValue.shortValue : (short)0;
				long resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// Both shorts are promoted to int before %, so short.MinValue % -1 gives 0
						// without overflow; an int.MinValue dividend would overflow here. Widening
						// the int remainder to long is exact.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, short[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0, null2 = cna2 ? _columns[1].NullValue.shortValue : (short)0;
				int resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, short[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0, null2 = cna2 ? _columns[1].NullValue.shortValue : (short)0;
				short resNull = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The remainder's magnitude never exceeds the dividend's and its sign
						// matches it, so the short cast never loses data. For example, -32768 %
						// 40000 stays -32768.
						res[i] = (short)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, short[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0, null2 = cna2 ? _columns[1].NullValue.shortValue : (short)0;
				sbyte resNull = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The sbyte cast keeps the low eight bits outside a checked context. For
						// example, 1000 % 300 = 100 stores 100, while 250 % 300 = 250 stores -6.
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, short[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0, null2 = cna2 ? _columns[1].NullValue.shortValue : (short)0;
				byte resNull = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, short[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0, null2 = cna2 ? _columns[1].NullValue.shortValue : (short)0;
				char resNull = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, short[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0, null2 = cna2 ? _columns[1].NullValue.shortValue : (short)0;
				double resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, short[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0, null2 = cna2 ? _columns[1].NullValue.shortValue : (short)0;
				float resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0, null2 = cna2 ? _columns[1].NullValue.shortValue : (short)0;
				decimal resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// These overloads use an sbyte divisor. Its marker is compared as sbyte against the raw
		/// column value, so only an exact match marks the row.
		/// </summary>
		internal override void Op(short[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte null2 = cna2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				long resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The sbyte divisor ranges over -128..127, and only 0 throws.
						// short.MinValue % -1 is computed in int and gives 0.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte null2 = cna2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				int resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte null2 = cna2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				short resNull = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The sbyte divisor is promoted to int. The remainder fits in short for
						// the same reason as with a short divisor: its magnitude is at most the
						// short dividend's, so this cast never changes the value.
						res[i] = (short)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte null2 = cna2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				sbyte resNull = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte null2 = cna2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				byte resNull = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte null2 = cna2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				char resNull = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte null2 = cna2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				double resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte null2 = cna2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				float resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				sbyte null2 = cna2 ? _columns[1].NullValue.sbyteValue : (sbyte)0;
				decimal resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// These overloads use a byte divisor. The divisor is never negative, so every remainder
		/// has the sign of col1.
		/// </summary>
		internal override void Op(short[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				byte null2 = cna2 ? _columns[1].NullValue.byteValue : (byte)0;
				long resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The byte divisor is 0..255 and never negative, so the remainder's sign
						// comes only from col1. A 0 divisor on an unmarked row throws
						// DivideByZeroException.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				byte null2 = cna2 ? _columns[1].NullValue.byteValue : (byte)0;
				int resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				byte null2 = cna2 ? _columns[1].NullValue.byteValue : (byte)0;
				short resNull = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// Both operands are promoted to int. The result lies between -255 and 255
						// and always fits in short.
						res[i] = (short)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				byte null2 = cna2 ? _columns[1].NullValue.byteValue : (byte)0;
				sbyte resNull = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The sbyte cast keeps the low eight bits outside a checked context, so a
						// remainder of 200 stores -56.
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				byte null2 = cna2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte resNull = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// With a byte divisor, a negative dividend gives a negative remainder,
						// which wraps in the byte cast: -1 % 10 stores 255.
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				byte null2 = cna2 ? _columns[1].NullValue.byteValue : (byte)0;
				char resNull = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				byte null2 = cna2 ? _columns[1].NullValue.byteValue : (byte)0;
				double resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				byte null2 = cna2 ? _columns[1].NullValue.byteValue : (byte)0;
				float resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				byte null2 = cna2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// These overloads use a char divisor read as an unsigned 16-bit number. Its marker is
		/// compared as char.
		/// </summary>
		internal override void Op(short[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				char null2 = cna2 ? _columns[1].NullValue.charValue : (char)0;
				long resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The char divisor is promoted to an int in 0..65535. A divisor larger
						// than the dividend's magnitude returns the dividend, so -5 % (char)65 is
						// -5. A char 0 throws DivideByZeroException.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				char null2 = cna2 ? _columns[1].NullValue.charValue : (char)0;
				int resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				char null2 = cna2 ? _columns[1].NullValue.charValue : (char)0;
				short resNull = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The remainder's magnitude is below the char divisor and at most the
						// dividend's, so the short cast keeps every value.
						res[i] = (short)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (short)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				char null2 = cna2 ? _columns[1].NullValue.charValue : (char)0;
				sbyte resNull = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (sbyte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (sbyte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				char null2 = cna2 ? _columns[1].NullValue.charValue : (char)0;
				byte resNull = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						res[i] = (byte)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (byte)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				char null2 = cna2 ? _columns[1].NullValue.charValue : (char)0;
				char resNull = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The remainder is promoted to int and then cast to char. Non-negative
						// values below 65536 keep their value, and negative ones wrap outside a
						// checked context: -3 stores 65533.
						res[i] = (char)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (char)(col1[i] % col2[i]);
				}
			}
		}

		internal override void Op(short[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				char null2 = cna2 ? _columns[1].NullValue.charValue : (char)0;
				double resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// Here the remainder is computed in int and then widened. A double result
						// never carries a fraction for this pair of inputs.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				char null2 = cna2 ? _columns[1].NullValue.charValue : (char)0;
				float resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The int remainder fits float exactly, since its magnitude is below
						// 32768.
						res[i] = col1[i] % col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = col1[i] % col2[i];
				}
			}
		}

		internal override void Op(short[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				char null2 = cna2 ? _columns[1].NullValue.charValue : (char)0;
				decimal resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// Converting the int remainder to decimal is exact. A char 0 divisor
						// throws before any conversion.
						res[i] = (decimal)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (decimal)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// These overloads use a double divisor, so the remainder is computed in double and
		/// truncated toward zero when the result type is integral. The divisor marker is matched
		/// with double ==.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				double null2 = cna2 ? _columns[1].NullValue.doubleValue : (double)0;
				long resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// The remainder here is a double, and the cast to long drops the fraction
						// toward zero. For example, -7 % 2.5 is -2.0 and stores -2. A divisor of
						// 0.0 yields NaN instead of throwing, and outside a checked context
						// converting NaN to long gives an unspecified value rather than an error.
						res[i] = (long)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (long)(col1[i] % col2[i]);
				}
			}
		}

		/// <summary>
		/// The int result takes the truncated double remainder. Its magnitude never exceeds 32768,
		/// so finite results always fit.
		/// </summary>
		internal override void Op(short[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool cna1 = _columns[0].AllowNull, cna2 = _columns[1].AllowNull;
				short null1 = cna1 ? _columns[0].NullValue.shortValue : (short)0;
				double null2 = cna2 ? _columns[1].NullValue.doubleValue : (double)0;
				int resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; ++i)
				{
					if ((cna1 && null1 == col1[i]) ||
						(cna2 && null2 == col2[i]))
					{
						res[i] = resNull;
					}
					else
					{
						// This is the same double remainder as the long overload, narrowed to int.
						// For example, 10 % 3.5 is 3.0 and stores 3. A 0.0 divisor yields NaN
						// without an exception outside a checked context, so such a row gets an
						// unspecified int.
						res[i] = (int)(col1[i] % col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; ++i)
				{
					res[i] = (int)(col1[i] % col2[i]);
				}
			}
		}

		#endregion
	}
}
