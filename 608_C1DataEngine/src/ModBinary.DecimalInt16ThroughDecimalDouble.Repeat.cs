/*
 * Computes the element-wise remainder of a decimal column divided by a second column of another
 * numeric or char type, with one Op overload for each pairing of divisor type and result type. For
 * short, sbyte, byte and char divisors, each overload first casts the decimal down to the
 * divisor's type, which truncates toward zero. It then takes an integer remainder and stores it in
 * the result type, narrowing explicitly where needed. For double divisors, the decimal is
 * converted to double and a floating remainder is truncated into the integral result. When
 * _allowNull is set, any row whose left or right value equals its column's NullValue sentinel gets
 * the result column's sentinel instead. Every loop stops as soon as _cancelled becomes true.
 */
namespace C1.DataEngine
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class ModBinary : BinaryOperation
	{
		/// <summary>
		/// Decimal by short into float: the decimal is cast to short, both operands are promoted to
		/// int, and the int remainder converts to float. Example: 7.9m and 3 give (short)7 % 3 = 1,
		/// stored as 1f; -7.9m and 3 give -7 % 3 = -1, since the sign follows the dividend.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, float[] res, int count)
		{
			// _allowNull chooses between a per-row sentinel check and a loop with no null tests;
			// when it is false, a row holding a column's NullValue is computed like any other
			// value.
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				// When a column does not allow nulls its sentinel stays default, but the
				// short-circuit && below keeps that default from ever being compared.
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				short val2 = allowNull2 ? _columns[1].NullValue.shortValue : default;
				// Read once per call; this is written for any row where either operand matches its
				// own column's sentinel.
				float nv = _resultColumn.NullValue.floatValue;

				// count bounds the work, not the array lengths; if _cancelled turns true the loop
				// stops and slots from that index onward keep whatever res held before.
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// && binds tighter than ||, so this reads as (left matches its sentinel) or
					// (right matches its sentinel); a null row skips the remainder, so a divisor
					// sentinel is never used as a divisor.
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					// A decimal whose whole part falls outside short's range throws
					// OverflowException on this cast, and a divisor of 0 throws
					// DivideByZeroException, ending the call partway with earlier slots already
					// written.
					res[i] = (short)col1[i] % col2[i];
				}
			}
			else
			{
				// Same computation without sentinel checks; every row up to count is divided.
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Decimal result: the int remainder converts exactly to decimal, so 100.5m and 7 give 100
		/// % 7 = 2, stored as 2m with no fraction left from the dividend.
		/// </summary>
		internal override void Op(decimal[] col1, short[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				short val2 = allowNull2 ? _columns[1].NullValue.shortValue : default;
				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (short)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The decimal cast to sbyte needs its whole part in -128..127; for example, 127.9m becomes
		/// 127, and with divisor -10 this gives 127 % -10 = 7, widened to long.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default;
				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					// The remainder's magnitude is always below the divisor's, so it stays within
					// sbyte range before the implicit widening to long.
					res[i] = (sbyte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Same as the long overload but stores the int remainder directly, e.g. -100.2m and 30
		/// give -100 % 30 = -10.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default;
				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (sbyte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The explicit (short) cast is required because sbyte % sbyte yields int; the value always
		/// fits, since a remainder's magnitude is below 128.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default;
				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (short)((sbyte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((sbyte)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The outer (sbyte) cast only narrows the int produced by %, and a remainder of two sbyte
		/// values lies within -127..127, so nothing is lost; e.g. -50.7m and 8 give -50 % 8 = -2.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default;
				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (sbyte)((sbyte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((sbyte)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// A negative remainder does not fit byte: -50.7m and 8 give -2, which is stored as 254
		/// under unchecked arithmetic and throws OverflowException under checked arithmetic.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default;
				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (byte)((sbyte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((sbyte)col1[i] % col2[i]);
			}
		}

		internal override void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default;
				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (char)((sbyte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((sbyte)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The int remainder widens exactly to double, so results are whole numbers; the decimal's
		/// fraction is gone before the remainder, e.g. 9.99m and 4 give 9 % 4 = 1.0, not 1.99.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default;
				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (sbyte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Stores the same whole-number remainder as float; magnitudes up to 127 convert exactly.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default;
				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (sbyte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Result is a whole decimal even though the left operand was decimal: -12.5m and 5 give
		/// -12 % 5 = -2m.
		/// </summary>
		internal override void Op(decimal[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				sbyte val2 = allowNull2 ? _columns[1].NullValue.sbyteValue : default;
				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (sbyte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The left value is cast to byte, so its whole part must lie in 0..255; -3.2m throws
		/// OverflowException, while -0.5m truncates to 0 and is accepted.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : default;
				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					// byte % byte is computed as int, so 200 % 7 = 4 widens to long without loss.
					res[i] = (byte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Both operands are non-negative, so remainders lie in 0..254, e.g. 255.9m and 16 give 255
		/// % 16 = 15.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : default;
				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (byte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The (short) cast narrows the int from %; 0..254 always fits, so the value never changes.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : default;
				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (short)((byte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((byte)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Remainders above 127 do not fit sbyte: 200.0m and 201 give 200, which becomes -56 under
		/// unchecked arithmetic.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : default;
				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (sbyte)((byte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((byte)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Both operands are unsigned and the remainder is below the divisor, so the outer cast
		/// leaves it unchanged; 250.4m and 60 give 250 % 60 = 10.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : default;
				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (byte)((byte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((byte)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The result is the code unit numbered by the remainder, e.g. 90.0m and 100 give 90,
		/// stored as 'Z'.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : default;
				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (char)((byte)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((byte)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Whole-number remainder widened to double; 13.7m and 5 give 13 % 5 = 3.0.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : default;
				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (byte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Same as the double overload but with a float result; values 0..254 are exact in float.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : default;
				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (byte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The left fraction is dropped before the remainder, so 6.75m and 4 give 2m rather than
		/// 2.75m.
		/// </summary>
		internal override void Op(decimal[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				byte val2 = allowNull2 ? _columns[1].NullValue.byteValue : default;
				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (byte)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The left value is cast to char, which needs a whole part in 0..65535; char % char is
		/// computed as int, e.g. 1000.9m and 'a' (97) give 1000 % 97 = 30.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				char val2 = allowNull2 ? _columns[1].NullValue.charValue : default;
				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (char)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The remainder lies in 0..65534 and always fits int; a divisor of '\0' throws
		/// DivideByZeroException unless the row was first caught as null.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				char val2 = allowNull2 ? _columns[1].NullValue.charValue : default;
				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (char)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Remainders above 32767 wrap to negative shorts when unchecked, e.g. 40000.0m and 50000
		/// give 40000, stored as -25536.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				char val2 = allowNull2 ? _columns[1].NullValue.charValue : default;
				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (short)((char)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((char)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits survive when unchecked: 300.0m and 1000 give 300, stored as 44.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				char val2 = allowNull2 ? _columns[1].NullValue.charValue : default;
				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (sbyte)((char)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((char)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Remainders below 256 are kept as is; larger ones keep their low 8 bits when unchecked,
		/// so 513.0m and 600 give 513, stored as 1.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				char val2 = allowNull2 ? _columns[1].NullValue.charValue : default;
				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (byte)((char)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((char)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// A remainder of two code units is below the divisor, so it always fits char and the outer
		/// cast leaves it unchanged.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, char[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				char val2 = allowNull2 ? _columns[1].NullValue.charValue : default;
				char nv = _resultColumn.NullValue.charValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (char)((char)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)((char)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// Whole-number result widened to double; 65.5m and 'B' (66) give 65 % 66 = 65.0.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, double[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				char val2 = allowNull2 ? _columns[1].NullValue.charValue : default;
				double nv = _resultColumn.NullValue.doubleValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (char)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Remainders up to 65534 are exact in float, which holds every integer up to 2^24.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, float[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				char val2 = allowNull2 ? _columns[1].NullValue.charValue : default;
				float nv = _resultColumn.NullValue.floatValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (char)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// The decimal fraction is lost before the remainder: 70.25m and 7 give 70 % 7 = 0m.
		/// </summary>
		internal override void Op(decimal[] col1, char[] col2, decimal[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				char val2 = allowNull2 ? _columns[1].NullValue.charValue : default;
				decimal nv = _resultColumn.NullValue.decimalValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (char)col1[i] % col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (char)col1[i] % col2[i];
			}
		}

		/// <summary>
		/// Here the decimal is converted to double, not truncated first, so its fraction takes
		/// part: 7.5m and 2.0 give 7.5 % 2.0 = 1.5, and the (long) cast truncates that to 1.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : default;
				long nv = _resultColumn.NullValue.longValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					// Each sentinel test compares in the column's own type, decimal or double,
					// before any conversion takes place.
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					// The double remainder keeps the dividend's sign, so -7.5m and 2.0 give -1.5,
					// which truncates toward zero to -1.
					res[i] = (long)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (long)((double)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The same double remainder is truncated to int; 10.9m and 4.0 give 2.9, stored as 2.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, int[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : default;
				int nv = _resultColumn.NullValue.intValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (int)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (int)((double)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// A fractional divisor is allowed: 100.25m and 0.5 give 0.25, stored as 0 because the cast
		/// drops the fraction.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, short[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : default;
				short nv = _resultColumn.NullValue.shortValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (short)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (short)((double)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// The conversion to sbyte truncates toward zero; -9.75m and 3.5 give -2.75, stored as -2.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : default;
				sbyte nv = _resultColumn.NullValue.sbyteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					res[i] = (sbyte)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (sbyte)((double)col1[i] % col2[i]);
			}
		}

		/// <summary>
		/// 5.5m and 4.0 give 1.5, stored as 1; a small negative remainder such as -0.5 truncates to
		/// 0.
		/// </summary>
		internal override void Op(decimal[] col1, double[] col2, byte[] res, int count)
		{
			if (_allowNull)
			{
				bool allowNull1 = _columns[0].AllowNull,
					allowNull2 = _columns[1].AllowNull;
				decimal val1 = allowNull1 ? _columns[0].NullValue.decimalValue : default;
				double val2 = allowNull2 ? _columns[1].NullValue.doubleValue : default;
				byte nv = _resultColumn.NullValue.byteValue;

				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (allowNull1 && (val1 == col1[i])
							|| allowNull2 && (val2 == col2[i]))
					{
						res[i] = nv;
						continue;
					}

					// Unlike the integer overloads, a 0.0 divisor does not throw here; the double
					// remainder becomes NaN before the cast.
					res[i] = (byte)((double)col1[i] % col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = (byte)((double)col1[i] % col2[i]);
			}
		}
	}
}
