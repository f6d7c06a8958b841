/*
 * Adds two columns row by row: the first column is float, the second is short, sbyte, byte, char
 * or double, and the sums go into a result array of a numeric or char type. Every overload has the
 * same shape. When _nullable is set, it reads each argument's null sentinel and the result's
 * sentinel once. It then writes the result sentinel for any row where either input equals its own
 * sentinel, and the cast sum for every other row; without _nullable it adds directly. Before each
 * row, every loop checks _canceled, which no method here assigns, and stops early when it is set.
 */
namespace C1.DataEngine
{
	internal partial class AdditionBinary : BinaryOperation
	{
		/// <summary>
		/// Float plus short gives a float, because the short is promoted exactly; for example, 2.5f
		/// + 3 = 5.5f, which is stored unchanged. Only the first count slots are visited, so count
		/// 0 writes nothing, and arrays shorter than count throw IndexOutOfRangeException.
		/// </summary>
		internal override void Compute(float[] col1, short[] col2, float[] res, int count)
		{
			// The null-aware path is split from the plain path, so rows only pay for the sentinel
			// comparisons when the operation can carry nulls.
			if (_nullable)
			{
				// These flags guard the sentinel tests below. When an argument disallows nulls,
				// its sentinel is only default(float) or default(short), and the flag keeps a real
				// 0 in that column from being treated as null.
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				// The sentinels are read once before the loop, so each row costs only array reads
				// and comparisons.
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				short jes = isNull2 ? _args[1].NullValue.Int16Value : (short)default(short);
				// Whenever either input is null, this is the value the row receives, so null in
				// gives the result column's own null marker out.
				float res_null = _result.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					// Cancellation is checked before the row is written. On break, slots from i
					// onward keep whatever the caller's array already held, while earlier slots
					// hold finished results.
					if (_canceled)
					{
						break;
					}
					// Either input being null makes the row null. The || short-circuits, so col2
					// is not compared once col1 matches. A NaN sentinel never compares equal to
					// anything, so a NaN column value is never treated as null.
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						// A sum that overflows float range becomes infinity rather than throwing.
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				// With no nulls possible, every visited row is simply the sum, with the same
				// cancellation check per row.
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The float sum is converted to decimal. That explicit conversion throws OverflowException
		/// for NaN, infinity, or magnitudes beyond decimal range, so one such row aborts the whole
		/// loop and leaves later slots unwritten.
		/// </summary>
		internal override void Compute(float[] col1, short[] col2, decimal[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				short jes = isNull2 ? _args[1].NullValue.Int16Value : (short)default(short);
				decimal res_null = _result.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						// Example: 1.25f + 2 = 3.25f becomes 3.25m.
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The sbyte is promoted to float, and the float sum is cast to long, which truncates
		/// toward zero. For example, 7.9f + (-2) = 5.9f stores 5, and -3.5f + 1 = -2.5f stores -2.
		/// </summary>
		internal override void Compute(float[] col1, sbyte[] col2, long[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				sbyte jes = isNull2 ? _args[1].NullValue.SByteValue : (sbyte)default(sbyte);
				long res_null = _result.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						// NaN or infinite sums, or sums outside long range, do not map to a
						// defined long: in an unchecked context the value is unspecified, and in a
						// checked context the cast throws OverflowException.
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same float sum truncated toward zero into int, so 10.75f + 5 = 15.75f stores 15.
		/// </summary>
		internal override void Compute(float[] col1, sbyte[] col2, int[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				sbyte jes = isNull2 ? _args[1].NullValue.SByteValue : (sbyte)default(sbyte);
				int res_null = _result.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The float sum is truncated into short. For example, 300.6f + (-100) = 200.6f stores 200;
		/// sums outside -32768..32767 follow the same unchecked/checked rule as the long overload.
		/// </summary>
		internal override void Compute(float[] col1, sbyte[] col2, short[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				sbyte jes = isNull2 ? _args[1].NullValue.SByteValue : (sbyte)default(sbyte);
				short res_null = _result.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The float sum is truncated into sbyte, which only holds -128..127. For example, 100.9f +
		/// 20 = 120.9f stores 120.
		/// </summary>
		internal override void Compute(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				sbyte jes = isNull2 ? _args[1].NullValue.SByteValue : (sbyte)default(sbyte);
				sbyte res_null = _result.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The float sum is truncated into byte, range 0..255. For example, 10.5f + (-3) = 7.5f
		/// stores 7, while a negative sum is outside the range.
		/// </summary>
		internal override void Compute(float[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				sbyte jes = isNull2 ? _args[1].NullValue.SByteValue : (sbyte)default(sbyte);
				byte res_null = _result.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The float sum is truncated to a UTF-16 code unit. For example, 64.2f + 1 = 65.2f stores
		/// 65, which is 'A'.
		/// </summary>
		internal override void Compute(float[] col1, sbyte[] col2, char[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				sbyte jes = isNull2 ? _args[1].NullValue.SByteValue : (sbyte)default(sbyte);
				char res_null = _result.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The addition happens in float and only then widens to double, so float rounding is
		/// already baked in. For example, 16777216f + 1 rounds to 16777216f, because float has a
		/// 24-bit significand, and the double stored is 16777216.0, not 16777217.0.
		/// </summary>
		internal override void Compute(float[] col1, sbyte[] col2, double[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				sbyte jes = isNull2 ? _args[1].NullValue.SByteValue : (sbyte)default(sbyte);
				double res_null = _result.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						// The widening cast itself is exact; any precision lost came from the
						// float addition.
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The result type matches the promoted sum, so no narrowing happens. For example, 0.5f +
		/// (-1) = -0.5f.
		/// </summary>
		internal override void Compute(float[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				sbyte jes = isNull2 ? _args[1].NullValue.SByteValue : (sbyte)default(sbyte);
				float res_null = _result.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same float-to-decimal path as the short overload: NaN, infinity or out-of-range sums
		/// throw OverflowException, and the loop stops there.
		/// </summary>
		internal override void Compute(float[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				sbyte jes = isNull2 ? _args[1].NullValue.SByteValue : (sbyte)default(sbyte);
				decimal res_null = _result.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The byte is promoted to float, and the float sum is truncated into long. For example,
		/// 1.99f + 255 = 256.99f stores 256.
		/// </summary>
		internal override void Compute(float[] col1, byte[] col2, long[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				byte jes = isNull2 ? _args[1].NullValue.ByteValue : (byte)default(byte);
				long res_null = _result.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The float sum is truncated into int. For example, -0.5f + 0 = -0.5f stores 0, because
		/// truncation goes toward zero.
		/// </summary>
		internal override void Compute(float[] col1, byte[] col2, int[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				byte jes = isNull2 ? _args[1].NullValue.ByteValue : (byte)default(byte);
				int res_null = _result.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The float sum is truncated into short. For example, 200.4f + 200 = 400.4f stores 400.
		/// </summary>
		internal override void Compute(float[] col1, byte[] col2, short[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				byte jes = isNull2 ? _args[1].NullValue.ByteValue : (byte)default(byte);
				short res_null = _result.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// A byte operand alone can exceed sbyte range. For example, 0f + 200 is 200, which lies
		/// outside -128..127, so the result depends on the unchecked/checked rule for narrowing
		/// casts.
		/// </summary>
		internal override void Compute(float[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				byte jes = isNull2 ? _args[1].NullValue.ByteValue : (byte)default(byte);
				sbyte res_null = _result.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, 3.7f + 250 = 253.7f stores 253; the largest byte plus any positive col1
		/// beyond 0.999… passes 255.
		/// </summary>
		internal override void Compute(float[] col1, byte[] col2, byte[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				byte jes = isNull2 ? _args[1].NullValue.ByteValue : (byte)default(byte);
				byte res_null = _result.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, 32.0f + 1 = 33.0f stores code unit 33, which is '!'; byte inputs alone
		/// reach only code 255.
		/// </summary>
		internal override void Compute(float[] col1, byte[] col2, char[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				byte jes = isNull2 ? _args[1].NullValue.ByteValue : (byte)default(byte);
				char res_null = _result.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// As in the sbyte overload, the sum is rounded as float before widening, so large col1
		/// values lose the byte's low bits. For example, 16777216f + 1 stores 16777216.0.
		/// </summary>
		internal override void Compute(float[] col1, byte[] col2, double[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				byte jes = isNull2 ? _args[1].NullValue.ByteValue : (byte)default(byte);
				double res_null = _result.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Byte and float promote to float. For example, 0.25f + 10 = 10.25f is stored as is.
		/// </summary>
		internal override void Compute(float[] col1, byte[] col2, float[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				byte jes = isNull2 ? _args[1].NullValue.ByteValue : (byte)default(byte);
				float res_null = _result.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, 2.5f + 4 = 6.5f becomes 6.5m; NaN or infinite col1 throws OverflowException
		/// during conversion.
		/// </summary>
		internal override void Compute(float[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				byte jes = isNull2 ? _args[1].NullValue.ByteValue : (byte)default(byte);
				decimal res_null = _result.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The char operand takes part as its numeric code. For example, 'A' is 65, so 0.5f + 'A' =
		/// 65.5f, which truncates to 65 in the long result.
		/// </summary>
		internal override void Compute(float[] col1, char[] col2, long[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				// The char sentinel is compared to col2 by code value, so a column using this
				// marker treats that exact code unit as null.
				char jes = isNull2 ? _args[1].NullValue.CharValue : (char)default(char);
				long res_null = _result.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, 1.0f + '0' (code 48) = 49.0f stores 49.
		/// </summary>
		internal override void Compute(float[] col1, char[] col2, int[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				char jes = isNull2 ? _args[1].NullValue.CharValue : (char)default(char);
				int res_null = _result.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		internal override void Compute(float[] col1, char[] col2, short[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				char jes = isNull2 ? _args[1].NullValue.CharValue : (char)default(char);
				short res_null = _result.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		internal override void Compute(float[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				char jes = isNull2 ? _args[1].NullValue.CharValue : (char)default(char);
				sbyte res_null = _result.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, 0.9f + 'z' (122) = 122.9f stores 122; codes above 255 leave byte range.
		/// </summary>
		internal override void Compute(float[] col1, char[] col2, byte[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				char jes = isNull2 ? _args[1].NullValue.CharValue : (char)default(char);
				byte res_null = _result.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (byte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (byte)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The char is turned into a number, added, and turned back. For example, 1.0f + 'a' (97) =
		/// 98.0f stores 'b', so a float column can shift characters.
		/// </summary>
		internal override void Compute(float[] col1, char[] col2, char[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				char jes = isNull2 ? _args[1].NullValue.CharValue : (char)default(char);
				char res_null = _result.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						// Fractions are dropped. For example, 'a' + 0.7f = 97.7f gives 'a'.
						res[i] = (char)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (char)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The char-plus-float sum is formed in float and then widened. For example, 0.1f + 'A'
		/// stores the double nearest to the float 65.1f, not exactly 65.1.
		/// </summary>
		internal override void Compute(float[] col1, char[] col2, double[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				char jes = isNull2 ? _args[1].NullValue.CharValue : (char)default(char);
				double res_null = _result.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (double)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (double)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, 2.5f + 'B' (66) = 68.5f.
		/// </summary>
		internal override void Compute(float[] col1, char[] col2, float[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				char jes = isNull2 ? _args[1].NullValue.CharValue : (char)default(char);
				float res_null = _result.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (float)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (float)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Same throwing conversion as the other decimal overloads. For example, 0.75f + 'C' (67) =
		/// 67.75f becomes 67.75m.
		/// </summary>
		internal override void Compute(float[] col1, char[] col2, decimal[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				char jes = isNull2 ? _args[1].NullValue.CharValue : (char)default(char);
				decimal res_null = _result.NullValue.DecimalValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (decimal)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (decimal)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// Here col1 is widened to double and the addition runs in double, unlike the narrower
		/// second columns above. For example, 16777216f + 1.0 = 16777217.0 exactly before the cast
		/// to long.
		/// </summary>
		internal override void Compute(float[] col1, double[] col2, long[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				// The double sentinel is compared against col2 values as doubles, while isd stays
				// a float compared against col1 floats.
				double jes = isNull2 ? _args[1].NullValue.DoubleValue : (double)default(double);
				long res_null = _result.NullValue.Int64Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					// Each side is compared in its own column's type. A double sentinel that is
					// NaN never matches, the same rule as for float.
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (long)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (long)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, 1.5f + 2.75 = 4.25 stores 4, because the double sum is truncated toward
		/// zero.
		/// </summary>
		internal override void Compute(float[] col1, double[] col2, int[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				double jes = isNull2 ? _args[1].NullValue.DoubleValue : (double)default(double);
				int res_null = _result.NullValue.Int32Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						// Double sums outside int range, or NaN, follow the unchecked/checked
						// conversion rule.
						res[i] = (int)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (int)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// For example, -10.5f + 0.25 = -10.25 stores -10.
		/// </summary>
		internal override void Compute(float[] col1, double[] col2, short[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				double jes = isNull2 ? _args[1].NullValue.DoubleValue : (double)default(double);
				short res_null = _result.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (short)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
			}
		}

		/// <summary>
		/// The double sum is truncated into sbyte. For example, 50.5f + 70.6 = 121.1 stores 121,
		/// which is within -128..127.
		/// </summary>
		internal override void Compute(float[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_nullable)
			{
				bool isNull1 = _args[0].AllowNull;
				bool isNull2 = _args[1].AllowNull;
				float isd = isNull1 ? _args[0].NullValue.SingleValue : (float)default(float);
				double jes = isNull2 ? _args[1].NullValue.DoubleValue : (double)default(double);
				sbyte res_null = _result.NullValue.SByteValue;
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					if ((isNull1 && isd == col1[i]) ||
						(isNull2 && jes == col2[i]))
					{
						res[i] = res_null;
					}
					else
					{
						res[i] = (sbyte)(col1[i] + col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (_canceled)
					{
						break;
					}
					// In the plain path, the cancellation check stops the loop as in the others,
					// so only the rows before the cancel point hold sums.
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
			}
		}
	}
}
