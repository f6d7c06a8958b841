namespace C1.DataEngine
{
	/// <summary>
	/// Computes an element-wise remainder with a decimal first column. Each overload fixes the type
	/// of the second column and of the result. Indices 0..count-1 of col1, col2 and res are all
	/// used, so each array must hold at least count items.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
	[SmartAssembly.Attributes.DoNotObfuscateType]
#endif
	partial class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Computes decimal % byte. The overloads but the decimal-result one convert the dividend to
		/// byte, so their remainder is an integer in 0..254 whatever the result type.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			// _allowNull chooses between a loop that checks the markers and a loop that computes
			// every row unconditionally.
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				byte v2 = nCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				byte v3 = _resultColumn.NullValue.byteValue;
				// Cancellation is checked before every row. Once _cancelled is set, res keeps
				// whatever it held from that index up to count. The three marker values are read
				// once, before the loop.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// AllowNull is tested before the marker comparison, so when a column takes no
					// nulls the 0 held in v1 or v2 never turns a real zero into a null row. The
					// null test also runs before the remainder, so a null row never reaches the
					// division, even when the divisor column's marker is 0.
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The decimal-to-byte conversion drops the fraction and throws
					// OverflowException outside 0..255. For example, 12.9m becomes 12 and 12 % 5
					// gives 2, while 300m or -1m throws. The byte operands are promoted to int, so
					// a zero in col2 throws DivideByZeroException.
					res[i] = (byte)((byte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Every row is computed here, so any zero in col2 throws
					// DivideByZeroException, and any dividend outside 0..255 throws
					// OverflowException.
					res[i] = (byte)((byte)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				byte v2 = nCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				char v3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The byte remainder is at most 254, so the cast to char never changes its
					// value.
					res[i] = (char)((byte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((byte)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				byte v2 = nCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				double v3 = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The integer remainder widens to double without loss.
					res[i] = (byte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)col1[i] % col2[i];
				}
			}

		}
		internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				byte v2 = nCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				float v3 = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (byte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)col1[i] % col2[i];
				}
			}

		}
		internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				byte v2 = nCol2 ? _columns[1].NullValue.byteValue : (byte)0;
				decimal v3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}

		}
		/// <summary>
		/// Computes decimal % char. The overloads but the decimal-result one convert the dividend to
		/// char, so their remainder is an integer in 0..65534 before the cast to the result type.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				char v2 = nCol2 ? _columns[1].NullValue.charValue : '\0';
				long v3 = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The decimal-to-char conversion drops the fraction and throws
					// OverflowException outside 0..65535. The char operands are promoted to int,
					// so the remainder stays below col2[i] and a zero divisor throws
					// DivideByZeroException.
					res[i] = (char)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)col1[i] % col2[i];
				}
			}

		}
		internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				char v2 = nCol2 ? _columns[1].NullValue.charValue : '\0';
				int v3 = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (char)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)col1[i] % col2[i];
				}
			}

		}
		internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				char v2 = nCol2 ? _columns[1].NullValue.charValue : '\0';
				short v3 = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The char remainder can reach 65534, and the cast to short keeps only the low
					// 16 bits in an unchecked context. For example, 40000 % 50000 is 40000, which
					// is stored as -25536.
					res[i] = (short)((char)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)((char)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				char v2 = nCol2 ? _columns[1].NullValue.charValue : '\0';
				sbyte v3 = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// In an unchecked context only the low 8 bits of the remainder are kept. For
					// example, 200 % 250 is 200, which is stored as -56.
					res[i] = (sbyte)((char)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((char)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				char v2 = nCol2 ? _columns[1].NullValue.charValue : '\0';
				byte v3 = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (byte)((char)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((char)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				char v2 = nCol2 ? _columns[1].NullValue.charValue : '\0';
				char v3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The char remainder is below col2[i], so the cast back to char keeps its
					// value.
					res[i] = (char)((char)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((char)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				char v2 = nCol2 ? _columns[1].NullValue.charValue : '\0';
				double v3 = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (char)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)col1[i] % col2[i];
				}
			}

		}
		internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				char v2 = nCol2 ? _columns[1].NullValue.charValue : '\0';
				float v3 = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (char)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)col1[i] % col2[i];
				}
			}

		}
		internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				char v2 = nCol2 ? _columns[1].NullValue.charValue : '\0';
				decimal v3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}

		}
		/// <summary>
		/// Computes decimal % double in double. The fractional part of the remainder survives until
		/// the cast to the result type.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				double v2 = nCol2 ? _columns[1].NullValue.doubleValue : 0;
				long v3 = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The dividend is converted to double first, so digits beyond double precision
					// are lost before the remainder. The double remainder keeps the dividend's
					// sign and its fraction until the cast truncates toward zero. For example, 7.5
					// % 2 is 1.5, giving 1, and -7.5 % 2 is -1.5, giving -1. A zero divisor yields
					// NaN instead of throwing.
					res[i] = (long)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)((double)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				double v2 = nCol2 ? _columns[1].NullValue.doubleValue : 0;
				int v3 = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (int)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)((double)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				double v2 = nCol2 ? _columns[1].NullValue.doubleValue : 0;
				short v3 = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (short)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)((double)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				double v2 = nCol2 ? _columns[1].NullValue.doubleValue : 0;
				sbyte v3 = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (sbyte)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((double)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				double v2 = nCol2 ? _columns[1].NullValue.doubleValue : 0;
				byte v3 = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (byte)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((double)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				double v2 = nCol2 ? _columns[1].NullValue.doubleValue : 0;
				char v3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (char)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((double)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				double v2 = nCol2 ? _columns[1].NullValue.doubleValue : 0;
				double v3 = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// A zero divisor stores NaN in the row rather than throwing.
					res[i] = (double)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (double)((double)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				double v2 = nCol2 ? _columns[1].NullValue.doubleValue : 0;
				float v3 = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (float)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)((double)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				double v2 = nCol2 ? _columns[1].NullValue.doubleValue : 0;
				decimal v3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// A zero divisor makes the double remainder NaN, and converting NaN to decimal
					// throws OverflowException. So a zero in col2 on a non-null row throws here
					// even though the remainder itself does not.
					res[i] = (decimal)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)((double)col1[i] % col2[i]);
				}
			}

		}
		/// <summary>
		/// Computes decimal % float in float. Both the precision and the range of the dividend
		/// shrink to float's before the remainder is taken.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				float v2 = nCol2 ? _columns[1].NullValue.floatValue : 0;
				long v3 = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The dividend is rounded to float's 24-bit significand before the remainder.
					// For example, 16777217m becomes 16777216f, so 16777217 % 2 yields 0 rather
					// than 1.
					res[i] = (long)((float)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (long)((float)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				float v2 = nCol2 ? _columns[1].NullValue.floatValue : 0;
				int v3 = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (int)((float)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (int)((float)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				float v2 = nCol2 ? _columns[1].NullValue.floatValue : 0;
				short v3 = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (short)((float)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (short)((float)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				float v2 = nCol2 ? _columns[1].NullValue.floatValue : 0;
				sbyte v3 = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (sbyte)((float)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (sbyte)((float)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				float v2 = nCol2 ? _columns[1].NullValue.floatValue : 0;
				byte v3 = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (byte)((float)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (byte)((float)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				float v2 = nCol2 ? _columns[1].NullValue.floatValue : 0;
				char v3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (char)((float)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (char)((float)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				float v2 = nCol2 ? _columns[1].NullValue.floatValue : 0;
				double v3 = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The remainder is computed in float and only then widened to double, so
					// precision lost in the float step is not recovered.
					res[i] = (float)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)col1[i] % col2[i];
				}
			}

		}
		internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				float v2 = nCol2 ? _columns[1].NullValue.floatValue : 0;
				float v3 = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					res[i] = (float)((float)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (float)((float)col1[i] % col2[i]);
				}
			}

		}
		internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				float v2 = nCol2 ? _columns[1].NullValue.floatValue : 0;
				decimal v3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// As in the double overload, a zero divisor gives NaN, and converting NaN to
					// decimal throws OverflowException.
					res[i] = (decimal)((float)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = (decimal)((float)col1[i] % col2[i]);
				}
			}

		}
		/// <summary>
		/// Computes decimal % decimal. The remainder is exact, and precision is lost only in the
		/// final cast to the result type.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				decimal v2 = nCol2 ? _columns[1].NullValue.decimalValue : 0;
				long v3 = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The decimal remainder is exact and takes the dividend's sign, and a zero
					// divisor throws DivideByZeroException. The cast then drops the fraction. For
					// example, 7.5m % 2m is 1.5m, stored as 1.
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
		internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				decimal v2 = nCol2 ? _columns[1].NullValue.decimalValue : 0;
				int v3 = _resultColumn.NullValue.intValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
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
		internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				decimal v2 = nCol2 ? _columns[1].NullValue.decimalValue : 0;
				short v3 = _resultColumn.NullValue.shortValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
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
		internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				decimal v2 = nCol2 ? _columns[1].NullValue.decimalValue : 0;
				sbyte v3 = _resultColumn.NullValue.sbyteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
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
		internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				decimal v2 = nCol2 ? _columns[1].NullValue.decimalValue : 0;
				byte v3 = _resultColumn.NullValue.byteValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// A decimal remainder takes the sign of the dividend, and converting a
					// negative decimal to byte throws OverflowException. For example, -7m % 3m is
					// -1m, which throws here instead of being stored.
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
		internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				decimal v2 = nCol2 ? _columns[1].NullValue.decimalValue : 0;
				char v3 = _resultColumn.NullValue.charValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// A negative decimal remainder cannot convert to char and throws
					// OverflowException. For example, -7m % 3m is -1m.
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
		internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				decimal v2 = nCol2 ? _columns[1].NullValue.decimalValue : 0;
				double v3 = _resultColumn.NullValue.doubleValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// The exact decimal remainder is rounded to the nearest double on storage.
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
		internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				decimal v2 = nCol2 ? _columns[1].NullValue.decimalValue : 0;
				float v3 = _resultColumn.NullValue.floatValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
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
		internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool nCol1 = _columns[0].AllowNull;
				bool nCol2 = _columns[1].AllowNull;
				decimal v1 = nCol1 ? _columns[0].NullValue.decimalValue : 0;
				decimal v2 = nCol2 ? _columns[1].NullValue.decimalValue : 0;
				decimal v3 = _resultColumn.NullValue.decimalValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((nCol1 && v1 == col1[i]) || (nCol2 && v2 == col2[i])) { res[i] = v3; continue; }
					// This is the only overload with no conversion, so the remainder is exact. For
					// example, 0.3m % 0.1m is 0.0m, whereas the same remainder in double gives
					// about 0.09999999999999998.
					res[i] = col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					res[i] = col1[i] % col2[i];
				}
			}

		}
	}
}
