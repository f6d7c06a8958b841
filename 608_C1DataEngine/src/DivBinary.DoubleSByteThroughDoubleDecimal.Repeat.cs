/*
 * Divides a column of doubles, element by element, by a second column of sbyte, byte, char,
 * double, float or decimal values, writing into a result array of long, int, short, sbyte, byte,
 * char, double, float or decimal. Every Op overload has the same shape. When _allowNull is set, it
 * reads each input column's AllowNull flag and NullValue sentinel, and the result column's
 * sentinel, once before the loop. Then, for each row, it writes the result sentinel if either
 * operand equals its column's sentinel, and otherwise writes the converted quotient. When
 * _allowNull is clear, it divides every row with no checks. The division itself is always done in
 * double arithmetic, so a zero divisor gives infinity or NaN instead of an exception, and any
 * narrowing or conversion happens only in the final cast.
 */
using C1.DataEngine.DataTable;

namespace C1.DataEngine
{
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]

	internal class DivBinary : BinaryOperation
	{
		/// <summary>
		/// Divides each double in col1 by the sbyte in the same row of col2 and stores the
		/// quotient, truncated toward zero, as a char code in res.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, char[] res, int count)
		{
			// The null-aware path is taken only when _allowNull is set. Without it, the loop
			// treats every value, including one that happens to equal a sentinel, as an ordinary
			// number.
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				// When a column does not allow nulls, this 0 is only a placeholder: the AllowNull
				// test in the row check short-circuits first, so a genuine zero is never mistaken
				// for null.
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : 0;
				// Read once before the loop; every row with a null operand receives this same
				// sentinel in res.
				var resNull = _resultColumn.NullValue.charValue;

				// _cancelled is tested before each row, so once it is set the loop exits and the
				// entries from that row onward keep whatever res held before.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Nulls are detected by exact equality with each column's sentinel, and the
					// test comes before the division, so a null divisor is never divided by.
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					// The sbyte widens to double, so a 0 divisor gives infinity or NaN rather than
					// throwing. The char cast then truncates: 131.0 / 2 = 65.5 becomes (char)65,
					// 'A'. A quotient outside 0 to 65535 does not yield a meaningful char.
					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				// The same division with no sentinel checks, used when the operation as a whole
				// does not allow nulls.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Keeps the double quotient unconverted. For example, -7.0 / (sbyte)2 stores -3.5, -8.0 /
		/// (sbyte)-3 stores about 2.667, and a zero divisor stores positive or negative infinity,
		/// or NaN when col1 is also 0.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : 0;
				var resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The quotient is computed in double and rounded to float only at the end, so 1.0 / 3
		/// stores about 0.33333334f. Quotients beyond the float range become infinity.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : 0;
				var resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Unlike the integer targets, the double-to-decimal conversion throws OverflowException
		/// when the quotient is NaN, infinite or too large for decimal. A zero divisor that is not
		/// the null sentinel therefore aborts the loop and leaves the later rows unwritten.
		/// </summary>
		internal override void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.sbyteValue : 0;
				var resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					// For example, 10.0 / 4 = 2.5 converts to 2.5m, while 1.0 / 0 is infinity and
					// throws here.
					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Byte divisors run from 0 to 255 and widen to double. The long cast truncates toward
		/// zero, so 9.0 / 2 = 4.5 stores 4 and -9.0 / 2 = -4.5 stores -4.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				// The sentinel is read as a byte. A byte divisor of 0 that is not the sentinel
				// yields infinity or NaN, which has no meaningful long value.
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : 0;
				var resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Works like the long variant but truncates into int, so a quotient beyond the int range,
		/// such as 1e10 / 1, does not produce a meaningful result.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : 0;
				var resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Truncates into short. With a byte divisor of at least 1, the quotient's magnitude never
		/// exceeds col1's, so the range limit rests on col1: 40000.0 / 1 already exceeds short.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : 0;
				var resNull = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Narrows to sbyte (-128 to 127). 254.0 / 2 = 127 fits, while 256.0 / 2 = 128 does not.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : 0;
				var resNull = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The result is a byte (0 to 255). 510.0 / 2 = 255 is the largest quotient that fits, and
		/// negative quotients such as -4.0 / 2 fall outside the range.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : 0;
				var resNull = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Stores the truncated quotient as a char code, so 195.0 / 3 = 65 gives 'A' and 196.0 / 3
		/// = 65.33 also gives 'A'.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : 0;
				var resNull = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// No narrowing: 1.0 / 3 stores 0.3333333333333333, and a byte 0 that is not the sentinel
		/// stores infinity or NaN without raising an error.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : 0;
				var resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The double quotient is rounded to float, so 1.0 / 3 stores about 0.33333334f and
		/// precision beyond about seven digits is lost.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : 0;
				var resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// As in the sbyte decimal variant, a non-null zero divisor makes the decimal conversion
		/// throw, which ends the loop part-way through res.
		/// </summary>
		internal override void Op(double[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.byteValue : 0;
				var resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The divisor is the char's UTF-16 code unit widened to double, so 130.0 / 'A' divides by
		/// 65 and stores 2.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				// The '\0' placeholder is unused when col2 disallows nulls, because AllowNull is
				// tested first. When col2 does allow nulls, its sentinel is read as a char and
				// compared code for code.
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
				var resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Divides by the char's numeric code and truncates into int. A '\0' divisor that is not
		/// the sentinel gives infinity or NaN, which has no meaningful int.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
				var resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Truncates into short: 1000.0 / 'A' = 15.38 stores 15. Quotients outside -32768 to 32767
		/// do not fit.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
				var resNull = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Narrows to sbyte. 8320.0 / 'A' = 128 is just past the top of the -128 to 127 range.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
				var resNull = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Narrows to byte. 650.0 / 'A' = 10 stores 10, and negative col1 values give quotients
		/// outside the byte range.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
				var resNull = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Both the divisor and the result are char codes: 4225.0 / 'A' = 65 stores 'A'.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
				var resNull = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Stores the double quotient unconverted: 1.0 / 'A' is about 0.01538.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
				var resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Rounds the double quotient to float; large col1 values divided by small codes can exceed
		/// the float range and become infinity.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
				var resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The decimal conversion throws for NaN or infinity, so a non-null '\0' divisor stops the
		/// loop. Finite results such as 130.0 / 'A' = 2 convert to 2m.
		/// </summary>
		internal override void Op(double[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.charValue : '\0';
				var resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Both operands are doubles, so the division is plain IEEE 754 arithmetic. 0.0 / 0.0 is
		/// NaN and 1.0 / -0.0 is negative infinity before the long cast truncates.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				// Both sentinels are compared by exact double equality, so only a bit-for-bit
				// equal value, not a near match, counts as null.
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				var resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Truncates into int: 7.0 / 0.5 = 14 stores 14, and 1.0 / 3.0 stores 0.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				var resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Truncates into short: 100.0 / 0.001 = 100000 is beyond 32767 and does not yield a
		/// meaningful short.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				var resNull = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Narrows to sbyte: -5.0 / 0.04 = -125 fits within -128 to 127 (allowing for floating
		/// rounding), while 5.0 / 0.01 = 500 does not.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				var resNull = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Narrows to byte: 51.0 / 0.2 = 255 is the upper limit (allowing for floating rounding),
		/// and negative quotients fall outside the range.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				var resNull = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Stores the truncated quotient as a char code: 32.5 / 0.5 = 65 gives 'A'.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				var resNull = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Stores the IEEE 754 quotient as is, including infinity and NaN, with no range limit
		/// beyond that of double.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				var resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Rounds the double quotient to float; 1e300 / 1.0 is beyond the float range and becomes
		/// infinity.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				var resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Converts the quotient to decimal, which throws OverflowException for NaN, infinity or
		/// magnitudes beyond decimal's range. A zero divisor that is not the sentinel therefore
		/// ends the loop.
		/// </summary>
		internal override void Op(double[] col1, double[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.doubleValue : 0;
				var resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The float divisor widens exactly to double, but its binary value can differ from the
		/// decimal it was written as. 1.0 / 0.1f is about 9.99999985, so the long result is 9, not
		/// 10.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				// The float sentinel is compared against col2 as float, before any widening, so
				// matching rests on exact float equality.
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				var resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (long)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Truncates into int. As with long, 1.0 / 0.1f stores 9, because the widened 0.1f is
		/// slightly above 0.1.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				var resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (int)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Truncates into short; 5.0 / 0.5f = 10 is exact because 0.5f is exactly representable.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				var resNull = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (short)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Narrows to sbyte; 3.0 / 0.25f = 12 stores 12, and quotients outside -128 to 127 do not
		/// fit.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				var resNull = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (sbyte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Narrows to byte; 2.0 / 0.125f = 16 stores 16, and negative quotients fall outside the
		/// byte range.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				var resNull = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (byte)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Stores the truncated quotient as a char code: 130.0 / 2f = 65 gives 'A'.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				var resNull = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (char)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Stores the double quotient of col1 and the widened float, so 1.0 / 0.1f stores about
		/// 9.99999985 rather than 10.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				var resNull = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Rounds the double quotient to float at the end: 1.0 / 0.1f is slightly below 10 in
		/// double, but the nearest float is exactly 10f.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				var resNull = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (float)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (float)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// Converts to decimal; a float divisor of 0 that is not the sentinel gives infinity or NaN
		/// and makes the conversion throw, ending the loop.
		/// </summary>
		internal override void Op(double[] col1, float[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.floatValue : 0;
				var resNull = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (decimal)(col1[i] / col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (decimal)(col1[i] / col2[i]);
			}
		}

		/// <summary>
		/// The decimal divisor is converted to double before dividing. This can round it, since
		/// decimal holds 28 to 29 significant digits and double about 15 to 17. The quotient is
		/// then truncated into long.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				// The sentinel is compared as decimal against the raw decimal value, before any
				// conversion, so the null test is not affected by rounding to double.
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
				var resNull = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					// For example, 10.0 / (double)2.5m = 4 stores 4. A decimal 0 that is not the
					// sentinel becomes 0.0 and yields infinity or NaN.
					res[i] = (long)(col1[i] / (double)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)(col1[i] / (double)col2[i]);
			}
		}

		/// <summary>
		/// Converts the decimal divisor to double, then truncates into int: 7.0 / 2m = 3.5 stores
		/// 3.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
				var resNull = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (int)(col1[i] / (double)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)(col1[i] / (double)col2[i]);
			}
		}

		/// <summary>
		/// Converts the decimal divisor to double, then truncates into short: 100.0 / 0.003m is
		/// about 33333.3, which is beyond 32767 and does not fit.
		/// </summary>
		internal override void Op(double[] col1, decimal[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				var col1AllowNull = _columns[0].AllowNull;
				var col2AllowNull = _columns[1].AllowNull;
				var col1NullValue = col1AllowNull ? _columns[0].NullValue.doubleValue : 0;
				var col2NullValue = col2AllowNull ? _columns[1].NullValue.decimalValue : 0;
				var resNull = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if ((col1AllowNull && col1NullValue == col1[i]) || (col2AllowNull && col2NullValue == col2[i]))
					{
						res[i] = resNull;
						continue;
					}

					res[i] = (short)(col1[i] / (double)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)(col1[i] / (double)col2[i]);
			}
		}
	}
}
