/*
 * Multiplies a column of long values element by element with a column of sbyte, byte, char, double
 * or float values, and writes each product into a result array of the type the caller asks for.
 * Each overload walks the indices from 0 to count-1 and writes res[i] from col1[i] and col2[i], so
 * all three arrays need at least count elements. When _fNullAware is set, the overload first reads
 * the null flags and sentinel values of Operands[0], Operands[1] and Result. It then writes the
 * result sentinel wherever either input equals its own sentinel. Every loop also ends as soon as
 * _fIgnoreOvfErr is true, which leaves the later slots of res untouched.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// The overloads differ only in the operand and result element types and in the conversion
	/// applied to the product. A change to the null test or to the loop condition has to be
	/// repeated in each of them.
	/// </summary>
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// For long times sbyte into double, the sbyte is widened to long and the two are
		/// multiplied as long. The long product then converts implicitly to double, which is exact
		/// only up to 2^53 in magnitude.
		/// </summary>
		internal override void Multiply(long[] col1, sbyte[] col2, double[] res, int count)
		{
			// _fNullAware chooses between the loop that checks sentinels and the plain loop. With
			// it off, sentinel values in the inputs are multiplied like any other number.
			if (_fNullAware)
			{
				// Operands[0] supplies the flag and sentinel that are checked against col1, and
				// Operands[1] those checked against col2. All of them are read once per call and
				// reused for every element.
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				// When an operand does not allow null, the 0 placeholder is never compared,
				// because the && in the test checks fAllowNullCol1 first.
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				sbyte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.SByteValue : default(sbyte);
				// The result sentinel is read even when neither operand allows null, but it is
				// written only to rows whose input matches.
				double nullValueRes = Result.NullValue.DoubleValue;

				// _fIgnoreOvfErr is tested before every element. Once it is true the loop ends,
				// and res[i] onward keep their earlier contents. A count of zero or less writes
				// nothing.
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					// A match on either side is enough. With sentinels -1 for col1 and 0 for col2,
					// both the pair (-1, 5) and the pair (7, 0) produce nullValueRes.
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						// A matched row gets the sentinel without the product being computed, so
						// no overflow or conversion happens for that row.
						res[i] = nullValueRes;
					}
					else
					{
						// The multiply happens in long before the conversion to double. Unless the
						// build enables checked arithmetic, an overflow wraps first: long.MaxValue
						// * 2 gives -2, which is stored as -2.0.
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// This matches the double overload except that the long product converts implicitly to
		/// float, which holds integers exactly only up to 2^24. A product of 16_777_217 is stored
		/// as 16_777_216.
		/// </summary>
		internal override void Multiply(long[] col1, sbyte[] col2, float[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				sbyte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.SByteValue : default(sbyte);
				float nullValueRes = Result.NullValue.SingleValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					// The null test looks only at the inputs. A computed product that happens to
					// equal nullValueRes is stored as it is.
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// The long product converts to decimal exactly, since decimal can hold every long value.
		/// Any wrap has already happened in the long multiply.
		/// </summary>
		internal override void Multiply(long[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				sbyte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.SByteValue : default(sbyte);
				decimal nullValueRes = Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// The implicit long-to-decimal conversion cannot fail, so this overload
						// never throws for a non-null row.
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// For long times byte into long, the byte widens to long and the product is stored with no
		/// conversion, so only long overflow can change it.
		/// </summary>
		internal override void Multiply(long[] col1, byte[] col2, long[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				byte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.ByteValue : default(byte);
				long nullValueRes = Result.NullValue.Int64Value;

				// Same flow as the sbyte overloads: the byte sentinel for col2 is compared by
				// value, and the long sentinel for col1 is compared on the full 64-bit value.
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// When narrowing to int, the explicit cast of the long product keeps its low 32 bits in an
		/// unchecked context. So 3_000_000_000 * 1 is stored as -1_294_967_296.
		/// </summary>
		internal override void Multiply(long[] col1, byte[] col2, int[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				byte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.ByteValue : default(byte);
				int nullValueRes = Result.NullValue.Int32Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// The cast applies to the whole long product, not to each operand, so any
						// product within int range is stored exactly.
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// When narrowing to short, the cast keeps the low 16 bits in an unchecked context: 40_000
		/// * 1 becomes -25_536.
		/// </summary>
		internal override void Multiply(long[] col1, byte[] col2, short[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				byte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.ByteValue : default(byte);
				short nullValueRes = Result.NullValue.Int16Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// The null test runs on the unnarrowed inputs, so a row whose product
						// narrows to the sentinel value is not marked as null.
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// When narrowing to sbyte, the cast keeps the low 8 bits as a signed value: 100 * 2 = 200
		/// becomes -56.
		/// </summary>
		internal override void Multiply(long[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				byte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.ByteValue : default(byte);
				sbyte nullValueRes = Result.NullValue.SByteValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// When narrowing to byte, the cast keeps the low 8 bits as an unsigned value: 150 * 2 =
		/// 300 becomes 44, and a product of -1 becomes 255.
		/// </summary>
		internal override void Multiply(long[] col1, byte[] col2, byte[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				byte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.ByteValue : default(byte);
				byte nullValueRes = Result.NullValue.ByteValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The cast to char keeps the low 16 bits as an unsigned code unit: 70_000 * 1 becomes
		/// 4_464, and -1 becomes 65_535.
		/// </summary>
		internal override void Multiply(long[] col1, byte[] col2, char[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				byte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.ByteValue : default(byte);
				char nullValueRes = Result.NullValue.CharValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The byte is promoted to long, and the long product converts implicitly to double, which
		/// may drop low bits above 2^53.
		/// </summary>
		internal override void Multiply(long[] col1, byte[] col2, double[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				byte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.ByteValue : default(byte);
				double nullValueRes = Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// The implicit long-to-float conversion of the product rounds to 24 bits of precision
		/// after the exact long multiply.
		/// </summary>
		internal override void Multiply(long[] col1, byte[] col2, float[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				byte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.ByteValue : default(byte);
				float nullValueRes = Result.NullValue.SingleValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// The product is exact in long, wrap aside, and converts to decimal with no loss.
		/// </summary>
		internal override void Multiply(long[] col1, byte[] col2, decimal[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				byte nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.ByteValue : default(byte);
				decimal nullValueRes = Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// A char operand takes part as its unsigned 16-bit code value, so 3 * 'A' is 3 * 65 = 195,
		/// stored as a long.
		/// </summary>
		internal override void Multiply(long[] col1, char[] col2, long[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				// default(char) is only a placeholder when col2 cannot be null. A real char
				// sentinel is compared against col2 by code value.
				char nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.CharValue : default(char);
				long nullValueRes = Result.NullValue.Int64Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		internal override void Multiply(long[] col1, char[] col2, int[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				char nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.CharValue : default(char);
				int nullValueRes = Result.NullValue.Int32Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// The cast keeps the low 32 bits of the long product. Since a char never
						// exceeds 65_535, only col1 values outside about ±32_768 times int range
						// can wrap.
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		internal override void Multiply(long[] col1, char[] col2, short[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				char nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.CharValue : default(char);
				short nullValueRes = Result.NullValue.Int16Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// 1_000 * 'A' = 65_000 does not fit in short and becomes -536 after the
						// cast keeps the low 16 bits.
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		internal override void Multiply(long[] col1, char[] col2, sbyte[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				char nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.CharValue : default(char);
				sbyte nullValueRes = Result.NullValue.SByteValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// 2 * 'A' = 130 exceeds sbyte range and becomes -126.
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		internal override void Multiply(long[] col1, char[] col2, byte[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				char nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.CharValue : default(char);
				byte nullValueRes = Result.NullValue.ByteValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// 4 * 'A' = 260 becomes 4, because only the low 8 bits are kept.
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		internal override void Multiply(long[] col1, char[] col2, char[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				char nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.CharValue : default(char);
				char nullValueRes = Result.NullValue.CharValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// 2 * 'A' = 130 is stored as the char with code 130. Products of 65_536 or
						// more wrap to their low 16 bits.
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The char code is promoted to long, and the long product converts implicitly to double.
		/// </summary>
		internal override void Multiply(long[] col1, char[] col2, double[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				char nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.CharValue : default(char);
				double nullValueRes = Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// The char code is promoted to long, and the long product converts implicitly to float
		/// with 24 bits of precision.
		/// </summary>
		internal override void Multiply(long[] col1, char[] col2, float[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				char nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.CharValue : default(char);
				float nullValueRes = Result.NullValue.SingleValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// The char code is promoted to long, and the product converts exactly to decimal.
		/// </summary>
		internal override void Multiply(long[] col1, char[] col2, decimal[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				char nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.CharValue : default(char);
				decimal nullValueRes = Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// For long times double into long, col1[i] is converted to double and multiplied in
		/// double. The cast then truncates toward zero: 5 * 2.7 = 13.5 gives 13, and -5 * 2.7 gives
		/// -13.
		/// </summary>
		internal override void Multiply(long[] col1, double[] col2, long[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				double nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.DoubleValue : default(double);
				long nullValueRes = Result.NullValue.Int64Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					// Double sentinels match only by exact == comparison, so a value merely close
					// to the sentinel is not treated as null. 0.0 and -0.0 compare equal.
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// In an unchecked context, a double product outside long range gives an
						// unspecified long value rather than an exception.
						res[i] = (long)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The cast truncates the double product toward zero before storing: 7 * 0.5 = 3.5 becomes
		/// 3.
		/// </summary>
		internal override void Multiply(long[] col1, double[] col2, int[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				double nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.DoubleValue : default(double);
				int nullValueRes = Result.NullValue.Int32Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// Truncation toward zero comes first: 3 * -1.9 = -5.7 becomes -5. In an unchecked context,
		/// results outside short range are unspecified.
		/// </summary>
		internal override void Multiply(long[] col1, double[] col2, short[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				double nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.DoubleValue : default(double);
				short nullValueRes = Result.NullValue.Int16Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// 10 * 1.25 = 12.5 is stored as 12. Products outside -128 to 127 give an unspecified value
		/// in an unchecked context.
		/// </summary>
		internal override void Multiply(long[] col1, double[] col2, sbyte[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				double nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.DoubleValue : default(double);
				sbyte nullValueRes = Result.NullValue.SByteValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (sbyte)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// 4 * 0.99 = 3.96 becomes 3, because the cast truncates rather than rounds.
		/// </summary>
		internal override void Multiply(long[] col1, double[] col2, byte[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				double nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.DoubleValue : default(double);
				byte nullValueRes = Result.NullValue.ByteValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (byte)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (byte)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The double product is truncated toward zero and taken as a char code, so 2 * 32.6 = 65.2
		/// becomes 'A'.
		/// </summary>
		internal override void Multiply(long[] col1, double[] col2, char[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				double nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.DoubleValue : default(double);
				char nullValueRes = Result.NullValue.CharValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (char)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (char)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// No cast is needed. col1[i] widens to double before the multiply, so long values above
		/// 2^53 may lose low bits first.
		/// </summary>
		internal override void Multiply(long[] col1, double[] col2, double[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				double nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.DoubleValue : default(double);
				double nullValueRes = Result.NullValue.DoubleValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = col1[i] * col2[i];
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = col1[i] * col2[i];
				}
			}
		}

		/// <summary>
		/// The product is computed in double and then converted to the nearest float. Magnitudes
		/// beyond float range become infinity.
		/// </summary>
		internal override void Multiply(long[] col1, double[] col2, float[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				double nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.DoubleValue : default(double);
				float nullValueRes = Result.NullValue.SingleValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (float)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (float)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The explicit (decimal) cast throws OverflowException when the double product is NaN,
		/// infinite, or larger in magnitude than decimal allows, such as 10 * 1e28. The exception
		/// leaves res filled only up to the failing index.
		/// </summary>
		internal override void Multiply(long[] col1, double[] col2, decimal[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				double nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.DoubleValue : default(double);
				decimal nullValueRes = Result.NullValue.DecimalValue;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						// Rows that match a sentinel skip the decimal conversion, so a null row
						// never raises its exception.
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (decimal)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// For long times float into long, col1[i] is converted to float, which holds integers
		/// exactly only up to 2^24. The cast truncates the product toward zero: 3 * 2.5f = 7.5
		/// becomes 7.
		/// </summary>
		internal override void Multiply(long[] col1, float[] col2, long[] res, int count)
		{
			if (_fNullAware)


			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				// Float sentinels match col2 by exact == comparison, the same rule as the double
				// overloads.
				float nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.SingleValue : default(float);
				long nullValueRes = Result.NullValue.Int64Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (long)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (long)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The float product is truncated toward zero by the int cast. Out-of-range products give
		/// an unspecified value in an unchecked context.
		/// </summary>
		internal override void Multiply(long[] col1, float[] col2, int[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				float nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.SingleValue : default(float);
				int nullValueRes = Result.NullValue.Int32Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						res[i] = (int)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (int)(col1[i] * col2[i]);
				}
			}
		}

		/// <summary>
		/// The float product is truncated toward zero and narrowed to short: 4 * -2.75f = -11 is
		/// stored as -11. Values outside short range are unspecified in an unchecked context.
		/// </summary>
		internal override void Multiply(long[] col1, float[] col2, short[] res, int count)
		{
			if (_fNullAware)
			{
				bool fAllowNullCol1 = Operands[0].AllowNull;
				bool fAllowNullCol2 = Operands[1].AllowNull;
				long nullValueCol1 = fAllowNullCol1 ? Operands[0].NullValue.Int64Value : 0;
				float nullValueCol2 = fAllowNullCol2 ? Operands[1].NullValue.SingleValue : default(float);
				short nullValueRes = Result.NullValue.Int16Value;

				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					if ((fAllowNullCol1 && nullValueCol1 == col1[i])
						|| (fAllowNullCol2 && nullValueCol2 == col2[i]))
					{
						res[i] = nullValueRes;
					}
					else
					{
						// This row writes the product only because neither input matched its
						// sentinel; the product itself is not compared with nullValueRes.
						res[i] = (short)(col1[i] * col2[i]);
					}
				}
			}

			else
			{
				for (int i = 0; i < count && !_fIgnoreOvfErr; i++)
				{
					res[i] = (short)(col1[i] * col2[i]);
				}
			}
		}
	}
}
