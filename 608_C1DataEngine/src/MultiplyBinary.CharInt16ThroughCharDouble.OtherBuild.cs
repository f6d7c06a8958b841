/*
 * Multiplies two input columns element by element and writes each product, cast to the output
 * element type, into a result array. Each override handles one pairing of a char first column with
 * a short, sbyte, byte, char or double second column, and one output type. Every method takes one
 * of two paths, chosen by the inherited _hasNA flag: a null-aware loop that writes the output's
 * null sentinel when either operand holds its input's sentinel, or a plain loop that multiplies
 * every row. Both loops read _interrupted before each row and stop once it is set, leaving later
 * result slots unwritten; all three arrays must hold at least count elements.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Uses the inherited _inputs, _output, _hasNA and _interrupted members; in every method
	/// _inputs[0] describes col1 and _inputs[1] describes col2.
	/// </summary>
	internal class MultiplyBinary : BinaryArrayOperation
	{
		/// <summary>
		/// char and short are both promoted to int, so the product is exact in int: the extremes
		/// 65535 * 32767 = 2,147,385,345 and 65535 * -32768 = -2,147,450,880 both lie inside int's
		/// range. Only the final cast to byte narrows it, e.g. 65 * 3 = 195 stays 195, while 65 * 4
		/// = 260 keeps only its low 8 bits (4) when overflow checking is off.
		/// </summary>
		internal override void ApplyCharShortByte(char[] col1, short[] col2, byte[] res, int count)
		{
			if (this._hasNA)
			{
				// AllowNull decides per input whether its sentinel is compared at all; an input
				// that disallows nulls gets a dummy 0 sentinel that the && in the loop never
				// reaches.
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				short naVal1 = check2 ? _inputs[1].NullValue.ShortValue : (short)0;
				// The output sentinel is read once before the loop instead of on every row.
				byte naValO = _output.NullValue.ByteValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					// && binds tighter than ||, so a row becomes null when either enabled input
					// holds its sentinel; an ordinary value equal to the sentinel cannot be told
					// apart and is also nulled.
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				// With no nulls, the sentinel comparisons are skipped and every row is multiplied
				// until count is reached or an interruption is seen.
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// char is unsigned 16-bit, so a negative int product such as 10 * -1 = -10 becomes 65526
		/// under the cast when overflow checking is off.
		/// </summary>
		internal override void ApplyCharShortChar(char[] col1, short[] col2, char[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				short naVal1 = check2 ? _inputs[1].NullValue.ShortValue : (short)0;
				char naValO = _output.NullValue.CharValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The product is formed in int, which cannot overflow for this pair, and every int is
		/// exactly representable in double, so the stored value is exact.
		/// </summary>
		internal override void ApplyCharShortDouble(char[] col1, short[] col2, double[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				short naVal1 = check2 ? _inputs[1].NullValue.ShortValue : (short)0;
				double naValO = _output.NullValue.DoubleValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (double)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// float holds integers exactly only up to 16,777,216, so larger products such as 65535 *
		/// 32767 are rounded to the nearest representable float.
		/// </summary>
		internal override void ApplyCharShortFloat(char[] col1, short[] col2, float[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				short naVal1 = check2 ? _inputs[1].NullValue.ShortValue : (short)0;
				float naValO = _output.NullValue.FloatValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product converts to decimal without loss.
		/// </summary>
		internal override void ApplyCharShortDecimal(char[] col1, short[] col2, decimal[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				short naVal1 = check2 ? _inputs[1].NullValue.ShortValue : (short)0;
				decimal naValO = _output.NullValue.DecimalValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// sbyte spans -128..127, so the int product lies within -8,388,480..8,322,945; widening to
		/// long only changes how the value is stored.
		/// </summary>
		internal override void ApplyCharSbyteLong(char[] col1, sbyte[] col2, long[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				// The sentinel accessor matches col2's element type; every method reads the
				// accessor for its own column and output types.
				sbyte naVal1 = check2 ? _inputs[1].NullValue.SByteValue : (sbyte)0;
				long naValO = _output.NullValue.LongValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (long)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product already fits, so the cast to int leaves the value unchanged.
		/// </summary>
		internal override void ApplyCharSbyteInt(char[] col1, sbyte[] col2, int[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				sbyte naVal1 = check2 ? _inputs[1].NullValue.SByteValue : (sbyte)0;
				int naValO = _output.NullValue.IntValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Products outside short's -32768..32767, e.g. 300 * 127 = 38,100, wrap under the cast to
		/// -27,436 when overflow checking is off.
		/// </summary>
		internal override void ApplyCharSbyteShort(char[] col1, sbyte[] col2, short[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				sbyte naVal1 = check2 ? _inputs[1].NullValue.SByteValue : (sbyte)0;
				short naValO = _output.NullValue.ShortValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The sbyte cast keeps values only within -128..127, so 2 * -100 = -200 wraps to 56 when
		/// overflow checking is off.
		/// </summary>
		internal override void ApplyCharSbyteSbyte(char[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				sbyte naVal1 = check2 ? _inputs[1].NullValue.SByteValue : (sbyte)0;
				sbyte naValO = _output.NullValue.SByteValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// A negative product such as 1 * -1 = -1 becomes 255 under the byte cast when overflow
		/// checking is off.
		/// </summary>
		internal override void ApplyCharSbyteByte(char[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				sbyte naVal1 = check2 ? _inputs[1].NullValue.SByteValue : (sbyte)0;
				byte naValO = _output.NullValue.ByteValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The sbyte operand can make the int product negative, and the char cast then maps it into
		/// 0..65535.
		/// </summary>
		internal override void ApplyCharSbyteChar(char[] col1, sbyte[] col2, char[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				sbyte naVal1 = check2 ? _inputs[1].NullValue.SByteValue : (sbyte)0;
				char naValO = _output.NullValue.CharValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					// A row is nulled when either operand matches its sentinel, even if the other
					// operand is an ordinary value.
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// For this pair, double stores the int product exactly.
		/// </summary>
		internal override void ApplyCharSbyteDouble(char[] col1, sbyte[] col2, double[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				sbyte naVal1 = check2 ? _inputs[1].NullValue.SByteValue : (sbyte)0;
				double naValO = _output.NullValue.DoubleValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (double)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Products of this pair stay within -8,388,480..8,322,945, below float's exact-integer
		/// limit of 16,777,216, so the conversion never rounds.
		/// </summary>
		internal override void ApplyCharSbyteFloat(char[] col1, sbyte[] col2, float[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				sbyte naVal1 = check2 ? _inputs[1].NullValue.SByteValue : (sbyte)0;
				float naValO = _output.NullValue.FloatValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product converts to decimal without loss.
		/// </summary>
		internal override void ApplyCharSbyteDecimal(char[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				sbyte naVal1 = check2 ? _inputs[1].NullValue.SByteValue : (sbyte)0;
				decimal naValO = _output.NullValue.DecimalValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// byte spans 0..255, so products range from 0 to 65535 * 255 = 16,711,425 and are never
		/// negative.
		/// </summary>
		internal override void ApplyCharByteLong(char[] col1, byte[] col2, long[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				byte naVal1 = check2 ? _inputs[1].NullValue.ByteValue : (byte)0;
				long naValO = _output.NullValue.LongValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (long)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product fits int for every input, so the cast leaves it unchanged.
		/// </summary>
		internal override void ApplyCharByteInt(char[] col1, byte[] col2, int[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				byte naVal1 = check2 ? _inputs[1].NullValue.ByteValue : (byte)0;
				int naValO = _output.NullValue.IntValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// These overloads share the name Combine and differ only in their array parameter types;
		/// the arithmetic is the same int product used by the Apply methods above.
		/// </summary>
		internal override void Combine(char[] col1, byte[] col2, short[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				byte naVal1 = check2 ? _inputs[1].NullValue.ByteValue : (byte)0;
				short naValO = _output.NullValue.ShortValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Products above 127, such as 2 * 100 = 200, do not fit sbyte and become -56 when overflow
		/// checking is off.
		/// </summary>
		internal override void Combine(char[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				byte naVal1 = check2 ? _inputs[1].NullValue.ByteValue : (byte)0;
				sbyte naValO = _output.NullValue.SByteValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Only products up to 255 survive the byte cast unchanged; e.g. 16 * 16 = 256 becomes 0
		/// when overflow checking is off.
		/// </summary>
		internal override void Combine(char[] col1, byte[] col2, byte[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				byte naVal1 = check2 ? _inputs[1].NullValue.ByteValue : (byte)0;
				byte naValO = _output.NullValue.ByteValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Products can reach 16,711,425, beyond char's 65535, in which case the cast keeps only
		/// the low 16 bits when overflow checking is off.
		/// </summary>
		internal override void Combine(char[] col1, byte[] col2, char[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				byte naVal1 = check2 ? _inputs[1].NullValue.ByteValue : (byte)0;
				char naValO = _output.NullValue.CharValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// double stores every product of this pair exactly.
		/// </summary>
		internal override void Combine(char[] col1, byte[] col2, double[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				byte naVal1 = check2 ? _inputs[1].NullValue.ByteValue : (byte)0;
				double naValO = _output.NullValue.DoubleValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (double)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The largest product, 16,711,425, is below float's exact-integer limit of 16,777,216, so
		/// this conversion is exact.
		/// </summary>
		internal override void Combine(char[] col1, byte[] col2, float[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				byte naVal1 = check2 ? _inputs[1].NullValue.ByteValue : (byte)0;
				float naValO = _output.NullValue.FloatValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product converts to decimal without loss.
		/// </summary>
		internal override void Combine(char[] col1, byte[] col2, decimal[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				byte naVal1 = check2 ? _inputs[1].NullValue.ByteValue : (byte)0;
				decimal naValO = _output.NullValue.DecimalValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Both operands are char. The first is widened to long before multiplying, so the product
		/// is formed in long.
		/// </summary>
		internal override void Combine(char[] col1, char[] col2, long[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				char naVal1 = check2 ? _inputs[1].NullValue.CharValue : (char)0;
				long naValO = _output.NullValue.LongValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (long)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (long)col1[i] * col2[i];
			}
		}

		/// <summary>
		/// Unlike the long overload, both chars are multiplied as int here, so a product stays
		/// within int only up to 2,147,483,647; for example, both operands can be at most 46,340.
		/// </summary>
		internal override void Combine(char[] col1, char[] col2, int[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				char naVal1 = check2 ? _inputs[1].NullValue.CharValue : (char)0;
				int naValO = _output.NullValue.IntValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product is narrowed to short, so only products within -32768..32767 keep their
		/// value.
		/// </summary>
		internal override void Combine(char[] col1, char[] col2, short[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				char naVal1 = check2 ? _inputs[1].NullValue.CharValue : (char)0;
				short naValO = _output.NullValue.ShortValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Only products up to 127 keep their value under the sbyte cast; e.g. 16 * 8 = 128 becomes
		/// -128 when overflow checking is off.
		/// </summary>
		internal override void Combine(char[] col1, char[] col2, sbyte[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				char naVal1 = check2 ? _inputs[1].NullValue.CharValue : (char)0;
				sbyte naValO = _output.NullValue.SByteValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Products above 255 keep only their low 8 bits under the byte cast when overflow checking
		/// is off.
		/// </summary>
		internal override void Combine(char[] col1, char[] col2, byte[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				char naVal1 = check2 ? _inputs[1].NullValue.CharValue : (char)0;
				byte naValO = _output.NullValue.ByteValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Under the char cast, 256 * 256 = 65,536 keeps only its low 16 bits and becomes 0 when
		/// overflow checking is off.
		/// </summary>
		internal override void Combine(char[] col1, char[] col2, char[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				char naVal1 = check2 ? _inputs[1].NullValue.CharValue : (char)0;
				char naValO = _output.NullValue.CharValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The first operand is converted to double, so the multiply is done in double.
		/// </summary>
		internal override void Combine(char[] col1, char[] col2, double[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				char naVal1 = check2 ? _inputs[1].NullValue.CharValue : (char)0;
				double naValO = _output.NullValue.DoubleValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (double)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (double)col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The product is formed exactly in long and rounded only by the float conversion; e.g.
		/// 65535 * 65535 = 4,294,836,225 is rounded to a multiple of 256, because float keeps 24
		/// significant bits.
		/// </summary>
		internal override void Combine(char[] col1, char[] col2, float[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				char naVal1 = check2 ? _inputs[1].NullValue.CharValue : (char)0;
				float naValO = _output.NullValue.FloatValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (float)((long)col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (float)((long)col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The product is computed in long and then converted to decimal.
		/// </summary>
		internal override void Combine(char[] col1, char[] col2, decimal[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				char naVal1 = check2 ? _inputs[1].NullValue.CharValue : (char)0;
				decimal naValO = _output.NullValue.DecimalValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (decimal)((long)col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (decimal)((long)col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The char operand is converted to double, so the product is a double, and the (long) cast
		/// drops any fraction toward zero: 3 * 2.5 = 7.5 becomes 7, and 3 * -2.5 = -7.5 becomes -7.
		/// </summary>
		internal override void Combine(char[] col1, double[] col2, long[] res, int count)
		{
			if (this._hasNA)
			{
				var check = _inputs[0].AllowNull; var check2 = _inputs[1].AllowNull;
				char naVal0 = check ? _inputs[0].NullValue.CharValue : (char)0;
				// The double sentinel is matched against col2 with exact equality, so a value that
				// only rounds to the sentinel is not treated as null.
				double naVal1 = check2 ? _inputs[1].NullValue.DoubleValue : (double)0;
				long naValO = _output.NullValue.LongValue;
				for (int i = 0; i < count && !_interrupted; i++)
				{
					if (check && naVal0 == col1[i] || check2 && naVal1 == col2[i])
						res[i] = naValO;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_interrupted; i++)
					res[i] = (long)(col1[i] * col2[i]);
			}
		}
	}
}
