namespace C1.DataEngine
{
    /// <summary>
    /// Each Op overload writes res[x] = col1[x] - col2[x] for x from 0 to count-1. The decimal left
    /// value is first converted to the right column's type, not the result type, except that a
    /// byte or char right column with a decimal result is subtracted in decimal. So the right
    /// column's type decides where fractions are dropped and which inputs throw. count must not
    /// exceed any of the three array lengths. A zero or negative count writes nothing.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if REPEATED_MEMBER
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
#endif
    partial class SubtractBinary : BinaryOperation
    {
		/// <summary>
		/// Byte right column, byte result. (byte)col1[x] truncates toward zero and throws
		/// OverflowException if the truncated value is outside 0..255. Byte minus byte is computed
		/// as int, so 3 - 5 = -2, which is stored as 254 unless the build turns on overflow
		/// checking.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			// When this is false, no row is compared with a null marker. A value equal to a
			// column's marker is then subtracted like any other.
			if (_allowNull)
			{
				// Both flags are read once before the loop. A column that disallows nulls is never
				// compared with its marker.
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				// The 0 is only a placeholder. The n0 test short-circuits before it is compared,
				// so a real zero is never taken for null.
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				byte nullVal1 = n1 ? _columns[1].NullValue.byteValue : (byte)0;
                // The result marker is read even when neither input allows null. Only rows whose
                // input matches a marker receive it.
                byte resNullVal = _resultColumn.NullValue.byteValue;
                // _cancelled is tested before each row. On cancellation the rows already written
                // stay, and res keeps its previous contents from that row on.
                for (int x = 0; x < count && !_cancelled; x++)
                {
					// Decimal equality ignores scale, so a left value of 1.00m matches a marker of
					// 1m. One null input is enough to null the row.
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        // The inner cast applies to col1[x] alone. The outer cast narrows the int
                        // difference.
                        res[x] = (byte)((byte)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                // Without null handling every row up to count is computed unless cancelled,
                // including rows holding a column's marker.
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (byte)((byte)col1[x] - col2[x]);
                }
			}
		}
		internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				byte nullVal1 = n1 ? _columns[1].NullValue.byteValue : (byte)0;
                char resNullVal = _resultColumn.NullValue.charValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (char)((byte)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (char)((byte)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Byte right column, double result. The int difference converts exactly, so negatives
		/// survive. For 3.9m and 5 the result is -2.0, because the left fraction is already gone.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				byte nullVal1 = n1 ? _columns[1].NullValue.byteValue : (byte)0;
                double resNullVal = _resultColumn.NullValue.doubleValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (byte)col1[x] - col2[x];
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (byte)col1[x] - col2[x];
                }
			}
		}
		/// <summary>
		/// Float result. The integer difference lies in -255..255, so the float holds it exactly.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				byte nullVal1 = n1 ? _columns[1].NullValue.byteValue : (byte)0;
                float resNullVal = _resultColumn.NullValue.floatValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (byte)col1[x] - col2[x];
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (byte)col1[x] - col2[x];
                }
			}
		}
		/// <summary>
		/// Decimal result. The difference is taken in decimal, so 10.7m minus 3 gives 7.7m.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				byte nullVal1 = n1 ? _columns[1].NullValue.byteValue : (byte)0;
                decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = col1[x] - col2[x];
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = col1[x] - col2[x];
                }
			}
		}
		/// <summary>
		/// Char right column, long result. (char)col1[x] truncates toward zero and throws
		/// OverflowException outside 0..65535. Char minus char is an int in -65535..65535, so
		/// widening to long loses nothing.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				char nullVal1 = n1 ? _columns[1].NullValue.charValue : (char)0;
                long resNullVal = _resultColumn.NullValue.longValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (char)col1[x] - col2[x];
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (char)col1[x] - col2[x];
                }
			}
		}
		/// <summary>
		/// Int result. The char difference range always fits, so this overload never wraps.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				char nullVal1 = n1 ? _columns[1].NullValue.charValue : (char)0;
                int resNullVal = _resultColumn.NullValue.intValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (char)col1[x] - col2[x];
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (char)col1[x] - col2[x];
                }
			}
		}
		/// <summary>
		/// Short result. Differences above 32767 wrap in the default unchecked context, so 40000 -
		/// 0 stores -25536.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				char nullVal1 = n1 ? _columns[1].NullValue.charValue : (char)0;
                short resNullVal = _resultColumn.NullValue.shortValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (short)((char)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (short)((char)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Sbyte result. Only the low 8 bits of the int difference are kept unchecked, so 200 - 0
		/// stores -56.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				char nullVal1 = n1 ? _columns[1].NullValue.charValue : (char)0;
                sbyte resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (sbyte)((char)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (sbyte)((char)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Byte result. The low 8 bits are kept, so 1 - 2 stores 255 in the default unchecked
		/// context.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				char nullVal1 = n1 ? _columns[1].NullValue.charValue : (char)0;
                byte resNullVal = _resultColumn.NullValue.byteValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (byte)((char)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (byte)((char)col1[x] - col2[x]);
                }
			}
		}
		internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				char nullVal1 = n1 ? _columns[1].NullValue.charValue : (char)0;
                char resNullVal = _resultColumn.NullValue.charValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (char)((char)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (char)((char)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Double result. The integer difference is exact but the left fraction is dropped first,
		/// so 70.9m and 65 give 5.0.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				char nullVal1 = n1 ? _columns[1].NullValue.charValue : (char)0;
                double resNullVal = _resultColumn.NullValue.doubleValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (char)col1[x] - col2[x];
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (char)col1[x] - col2[x];
                }
			}
		}
		/// <summary>
		/// Float result. The magnitude is at most 65535, below 2^24, so the float is exact.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				char nullVal1 = n1 ? _columns[1].NullValue.charValue : (char)0;
                float resNullVal = _resultColumn.NullValue.floatValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (char)col1[x] - col2[x];
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (char)col1[x] - col2[x];
                }
			}
		}
		/// <summary>
		/// Decimal result. This holds the exact difference of the left value and the char code.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				char nullVal1 = n1 ? _columns[1].NullValue.charValue : (char)0;
                decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = col1[x] - col2[x];
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = col1[x] - col2[x];
                }
			}
		}
		/// <summary>
		/// Double right column, long result. The left value becomes a double, keeping only about 15
		/// to 17 significant digits. The double difference truncates toward zero, so 5.9m - 0.5 =
		/// 5.4 stores 5 and -5.4 stores -5. A NaN, infinite or out-of-range difference gives an
		/// unspecified long unless overflow checking is on.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				double nullVal1 = n1 ? _columns[1].NullValue.doubleValue : (double)0;
                long resNullVal = _resultColumn.NullValue.longValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (long)((double)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (long)((double)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Int result. The same truncation toward zero applies. Differences beyond int's range have
		/// no defined value in the default unchecked context.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				double nullVal1 = n1 ? _columns[1].NullValue.doubleValue : (double)0;
                int resNullVal = _resultColumn.NullValue.intValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (int)((double)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (int)((double)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Short result. Truncation is toward zero, so -3.7 stores -3. Values outside -32768..32767
		/// are unspecified unchecked.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				double nullVal1 = n1 ? _columns[1].NullValue.doubleValue : (double)0;
                short resNullVal = _resultColumn.NullValue.shortValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (short)((double)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (short)((double)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Sbyte result. Differences in (-129, 128) truncate into -128..127. Others are unspecified
		/// in the default unchecked context.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				double nullVal1 = n1 ? _columns[1].NullValue.doubleValue : (double)0;
                sbyte resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (sbyte)((double)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (sbyte)((double)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Byte result. Differences in (-1, 256) truncate to 0..255, so -0.5 stores 0. Others are
		/// unspecified unchecked.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				double nullVal1 = n1 ? _columns[1].NullValue.doubleValue : (double)0;
                byte resNullVal = _resultColumn.NullValue.byteValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (byte)((double)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (byte)((double)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Char result. The conversion goes through ushort, so it truncates toward zero and needs
		/// 0..65535 for a defined code unit.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				double nullVal1 = n1 ? _columns[1].NullValue.doubleValue : (double)0;
                char resNullVal = _resultColumn.NullValue.charValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (char)(ushort)((double)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (char)(ushort)((double)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Double result. Only the decimal-to-double conversion can round; the subtraction and
		/// store stay in double.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				double nullVal1 = n1 ? _columns[1].NullValue.doubleValue : (double)0;
                double resNullVal = _resultColumn.NullValue.doubleValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (double)((double)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (double)((double)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Float result. The difference is computed in double, then rounded once to float.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				double nullVal1 = n1 ? _columns[1].NullValue.doubleValue : (double)0;
                float resNullVal = _resultColumn.NullValue.floatValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (float)((double)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (float)((double)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Decimal result. Converting the double throws OverflowException for NaN, infinity or a
		/// magnitude beyond decimal's range. For example, 3m - 0.5 gives 2.5m.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				double nullVal1 = n1 ? _columns[1].NullValue.doubleValue : (double)0;
                decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (decimal)((double)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (decimal)((double)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Float right column, long result. The left value becomes a float of about 7 significant
		/// digits before subtracting. 16777217m becomes 16777216f, so subtracting 0 stores
		/// 16777216.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				float nullVal1 = n1 ? _columns[1].NullValue.floatValue : (float)0;
                long resNullVal = _resultColumn.NullValue.longValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (long)((float)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (long)((float)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Int result. Truncation is toward zero, so 2.75m - 0.5f = 2.25f stores 2. Out-of-range
		/// differences are unspecified unchecked.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				float nullVal1 = n1 ? _columns[1].NullValue.floatValue : (float)0;
                int resNullVal = _resultColumn.NullValue.intValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (int)((float)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (int)((float)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Short result. The float difference truncates toward zero and needs -32768..32767 for a
		/// defined value.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				float nullVal1 = n1 ? _columns[1].NullValue.floatValue : (float)0;
                short resNullVal = _resultColumn.NullValue.shortValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (short)((float)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (short)((float)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Sbyte result. The float difference truncates toward zero and needs -128..127 for a
		/// defined value.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				float nullVal1 = n1 ? _columns[1].NullValue.floatValue : (float)0;
                sbyte resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (sbyte)((float)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (sbyte)((float)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Byte result. Differences in (-1, 256) give 0..255; others are unspecified in the default
		/// unchecked context.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				float nullVal1 = n1 ? _columns[1].NullValue.floatValue : (float)0;
                byte resNullVal = _resultColumn.NullValue.byteValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (byte)((float)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (byte)((float)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Char result. The conversion goes through ushort, so the truncated difference must be in
		/// 0..65535.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				float nullVal1 = n1 ? _columns[1].NullValue.floatValue : (float)0;
                char resNullVal = _resultColumn.NullValue.charValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (char)(ushort)((float)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (char)(ushort)((float)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Double result. The subtraction happens at float precision and is only then widened. 0.1m
		/// - 0f therefore stores 0.100000001490116..., not 0.1.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				float nullVal1 = n1 ? _columns[1].NullValue.floatValue : (float)0;
                double resNullVal = _resultColumn.NullValue.doubleValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (float)col1[x] - col2[x];
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (float)col1[x] - col2[x];
                }
			}
		}
		/// <summary>
		/// Float result. Rounding already happened when the decimal was converted to float.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				float nullVal1 = n1 ? _columns[1].NullValue.floatValue : (float)0;
                float resNullVal = _resultColumn.NullValue.floatValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (float)((float)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (float)((float)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Decimal result. Converting the float throws OverflowException for NaN or infinity. For
		/// example, 2.5m - 0.25f gives 2.25m.
		/// </summary>
		internal override void Op(decimal[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				float nullVal1 = n1 ? _columns[1].NullValue.floatValue : (float)0;
                decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (decimal)((float)col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (decimal)((float)col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Decimal right column, long result. The subtraction is exact decimal arithmetic and
		/// throws OverflowException past decimal's range. The cast truncates toward zero and throws
		/// outside long's range, so 3.9m - 1m stores 2 and 1m - 3.9m stores -2.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullVal1 = n1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                long resNullVal = _resultColumn.NullValue.longValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (long)(col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (long)(col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Int result. A difference outside int's range throws OverflowException whether or not
		/// overflow checking is on.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullVal1 = n1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                int resNullVal = _resultColumn.NullValue.intValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (int)(col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (int)(col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Short result. 40000m - 0m throws rather than wrapping, unlike the char-column short
		/// overload.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullVal1 = n1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                short resNullVal = _resultColumn.NullValue.shortValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (short)(col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (short)(col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Sbyte result. -129m throws, while -128.9m truncates to -128.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullVal1 = n1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                sbyte resNullVal = _resultColumn.NullValue.sbyteValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (sbyte)(col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (sbyte)(col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Byte result. 1m - 2m = -1m throws, while -0.5m truncates to 0.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullVal1 = n1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                byte resNullVal = _resultColumn.NullValue.byteValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (byte)(col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (byte)(col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Char result. This throws if the truncated difference is below 0 or above 65535.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullVal1 = n1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                char resNullVal = _resultColumn.NullValue.charValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (char)(col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (char)(col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Double result. The exact decimal difference is rounded once to the nearest double.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullVal1 = n1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                double resNullVal = _resultColumn.NullValue.doubleValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (double)(double)(col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (double)(double)(col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Float result. The exact decimal difference is rounded once to the nearest float.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullVal1 = n1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                float resNullVal = _resultColumn.NullValue.floatValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (float)(float)(col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (float)(float)(col1[x] - col2[x]);
                }
			}
		}
		/// <summary>
		/// Decimal result. There is no conversion, and only the subtraction can throw. The scale
		/// follows decimal rules, so 1.50m - 0.5m = 1.00m.
		/// </summary>
		internal override void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool n0 = _columns[0].AllowNull;
				bool n1 = _columns[1].AllowNull;
				decimal nullVal0 = n0 ? _columns[0].NullValue.decimalValue : 0;
				decimal nullVal1 = n1 ? _columns[1].NullValue.decimalValue : (decimal)0;
                decimal resNullVal = _resultColumn.NullValue.decimalValue;
                for (int x = 0; x < count && !_cancelled; x++)
                {
					if ((n0 && col1[x] == nullVal0) || (n1 && col2[x] == nullVal1))
					{
						res[x] = resNullVal;
					}
                    else
                    {
                        res[x] = (col1[x] - col2[x]);
                    }
                }
			}
			else
			{
						
                for (int x = 0; x < count && !_cancelled; x++)
                {
										res[x] = (col1[x] - col2[x]);
                }
			}
		}
    }
}
