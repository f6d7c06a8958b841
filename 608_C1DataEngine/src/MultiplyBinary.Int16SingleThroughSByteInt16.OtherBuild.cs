/*
 * Multiplies two input columns element by element into a result array, with one method for each
 * pairing of input types and result type. Every method follows the same path. When NullCheck is
 * set, it reads the null markers of Columns[0], Columns[1] and ResultColumn once, then writes the
 * result marker wherever either input holds its column's marker, and the product everywhere else.
 * When NullCheck is clear, it multiplies every row. col1 is matched against Columns[0]'s marker
 * and col2 against Columns[1]'s, so the arrays passed in must belong to those columns in that
 * order. Each loop re-reads _RequestedStop before every element and ends early once it is set.
 */
namespace C1.DataEngine
{
	internal class MultiplyBinary : BinaryOperation
	{
		/// <summary>
		/// The short is promoted to float and the multiply is done in float; only the float product
		/// is widened to double. The result therefore carries float rounding, not double precision.
		/// For example, 3 * 0.1f rounds to the float nearest 0.3, which widens to a double that
		/// differs from the double 0.3.
		/// </summary>
		internal override void MultiplyShortByFloatIntoDouble(short[] col1, float[] col2, double[] res, int count)
		{
			// NullCheck chooses between the marker-aware loop and the plain loop. In the plain
			// loop, marker values are multiplied like any other number.
			if (NullCheck)
			{
				// The AllowNull flags gate the comparisons below. When a column does not allow
				// nulls, its marker is left at the type default and is never compared, because &&
				// short-circuits on the false flag. A real 0 in such a column is therefore not
				// taken as null.
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.FloatValue : default(float);
				// The result marker is read whenever NullCheck is set, and it is copied unchanged
				// into every row found to be null.
				var dnv = ResultColumn.NullValue.DoubleValue;
				// _RequestedStop is checked before each element, so a stop ends the loop between
				// elements and res keeps its earlier contents from that index on. A count of zero
				// writes nothing.
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					// && binds tighter than ||, so a row is null when col1 matches its marker or
					// col2 matches its marker; either match alone is enough. The float marker is
					// compared with ==, so a NaN entry never counts as null.
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				// With NullCheck clear, every row is multiplied. count must not exceed the length
				// of any of the three arrays, or indexing throws IndexOutOfRangeException.
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The float product is stored as it is, since the cast adds no conversion. A product
		/// beyond the float range becomes infinity.
		/// </summary>
		internal override void MultiplyShortByFloatIntoFloat(short[] col1, float[] col2, float[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.FloatValue : default(float);
				var dnv = ResultColumn.NullValue.FloatValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The float product is converted to decimal, keeping at most seven significant digits. A
		/// NaN or infinite product, or one beyond the decimal range, throws OverflowException, and
		/// the rows after it stay unwritten.
		/// </summary>
		internal override void MultiplyShortByFloatIntoDecimal(short[] col1, float[] col2, decimal[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.FloatValue : default(float);
				var dnv = ResultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The product is computed in decimal and then converted to long. The conversion drops the
		/// fraction toward zero, so 3 * 2.9m gives 8, not 8.7. A product outside the long range
		/// throws OverflowException.
		/// </summary>
		internal override void MultiplyShortByDecimalIntoLong(short[] col1, decimal[] col2, long[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				// The decimal marker is matched with decimal equality, which ignores trailing
				// zeros: 2.0m and 2.00m both match a marker of 2m.
				var nc2 = u2n2 ? Columns[1].NullValue.DecimalValue : default(decimal);
				var dnv = ResultColumn.NullValue.LongValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					// The short and the decimal multiply in decimal, and that product is
					// converted to long.
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (long)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (long)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Unlike the long variant, this method casts col2 to short before the multiply. The
		/// fraction is dropped first and the multiply is done in int, so 3 * 2.9m gives 3 * 2 = 6
		/// rather than 8. A col2 outside -32,768 to 32,767 throws OverflowException from the
		/// decimal-to-short cast. Two shorts multiply to at most 1,073,741,824 in size, so the int
		/// product itself cannot overflow.
		/// </summary>
		internal override void MultiplyShortByDecimalIntoInt(short[] col1, decimal[] col2, int[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.DecimalValue : default(decimal);
				var dnv = ResultColumn.NullValue.IntValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = col1[i] * (short)col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = col1[i] * (short)col2[i];
			}
		}

		/// <summary>
		/// The col2 truncation and the int multiply match the int variant. The int product is then
		/// cut to its low 16 bits, so 300 * 200m gives 60,000, stored as -5,536.
		/// </summary>
		internal override void MultiplyShortByDecimalIntoShort(short[] col1, decimal[] col2, short[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.DecimalValue : default(decimal);
				var dnv = ResultColumn.NullValue.ShortValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (short)(col1[i] * (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (short)(col1[i] * (short)col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits of the int product are kept, read as signed: 20 * 10m gives 200,
		/// stored as -56.
		/// </summary>
		internal override void MultiplyShortByDecimalIntoSByte(short[] col1, decimal[] col2, sbyte[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.DecimalValue : default(decimal);
				var dnv = ResultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (sbyte)(col1[i] * (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (sbyte)(col1[i] * (short)col2[i]);
			}
		}

		/// <summary>
		/// The low 8 bits are kept and read as unsigned: 20 * 13m gives 260, stored as 4, and a
		/// product of -1 is stored as 255.
		/// </summary>
		internal override void MultiplyShortByDecimalIntoByte(short[] col1, decimal[] col2, byte[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.DecimalValue : default(decimal);
				var dnv = ResultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (byte)(col1[i] * (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (byte)(col1[i] * (short)col2[i]);
			}
		}

		internal override void MultiplyShortByDecimalIntoChar(short[] col1, decimal[] col2, char[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.DecimalValue : default(decimal);
				var dnv = ResultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (char)(col1[i] * (short)col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (char)(col1[i] * (short)col2[i]);
			}
		}

		/// <summary>
		/// The multiply is done in decimal, so col2's fraction is kept, and the product is then
		/// converted to double.
		/// </summary>
		internal override void MultiplyShortByDecimalIntoDouble(short[] col1, decimal[] col2, double[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.DecimalValue : default(decimal);
				var dnv = ResultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (double)(col1[i] * col2[i]);
				}
			}
			else
			{
				// The exact decimal product is rounded only once, when it is converted to double:
				// 3 * 0.1m is exactly 0.3m and becomes the double nearest 0.3.
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (double)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The decimal product is converted to float. Values above 16,777,216 in size can lose their
		/// lowest digits.
		/// </summary>
		internal override void MultiplyShortByDecimalIntoFloat(short[] col1, decimal[] col2, float[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.DecimalValue : default(decimal);
				var dnv = ResultColumn.NullValue.FloatValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (float)(col1[i] * col2[i]);
				}
			}
			else
			{
				// The plain loop converts the same way, so an exact decimal product such as 3 *
				// 0.1m becomes the float nearest 0.3.
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (float)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The multiply is done in decimal, so col2's fraction is kept. A decimal col2 of
		/// 2.5m gives 2.5 per unit of col1.
		/// </summary>
		internal override void MultiplyShortByDecimalIntoDecimal(short[] col1, decimal[] col2, decimal[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.ShortValue : default(short);
				var nc2 = u2n2 ? Columns[1].NullValue.DecimalValue : default(decimal);
				var dnv = ResultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					// The decimal multiply throws OverflowException if the product leaves the
					// decimal range. That can happen only when col2 is within a factor of 32,768
					// of the range's limit.
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The sbyte is widened to long and the multiply is done in long. A product beyond the long
		/// range wraps: 2 * 4,611,686,018,427,387,904 gives -9,223,372,036,854,775,808.
		/// </summary>
		internal override void MultiplySByteByLongIntoLong(sbyte[] col1, long[] col2, long[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.LongValue : default(long);
				var dnv = ResultColumn.NullValue.LongValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The long product is cut to its low 32 bits: 2 * 3,000,000,000 gives 6,000,000,000,
		/// stored as 1,705,032,704.
		/// </summary>
		internal override void MultiplySByteByLongIntoInt(sbyte[] col1, long[] col2, int[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.LongValue : default(long);
				var dnv = ResultColumn.NullValue.IntValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// Only the low 16 bits of the long product are kept, so the sign can flip: 100 * 1,000
		/// gives 100,000, stored as -31,072.
		/// </summary>
		internal override void MultiplySByteByLongIntoShort(sbyte[] col1, long[] col2, short[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.LongValue : default(long);
				var dnv = ResultColumn.NullValue.ShortValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The low 8 bits are kept and read as signed: 2 * 100 gives 200, stored as -56.
		/// </summary>
		internal override void MultiplySByteByLongIntoSByte(sbyte[] col1, long[] col2, sbyte[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.LongValue : default(long);
				var dnv = ResultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The low 8 bits are kept and read as unsigned, so a negative product maps into 0 to 255:
		/// -2 * 1 gives 254.
		/// </summary>
		internal override void MultiplySByteByLongIntoByte(sbyte[] col1, long[] col2, byte[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.LongValue : default(long);
				var dnv = ResultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The low 16 bits of the long product become the char's code unit: 2 * 32,800 gives
		/// 65,600, stored as 64, which is '@'.
		/// </summary>
		internal override void MultiplySByteByLongIntoChar(sbyte[] col1, long[] col2, char[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.LongValue : default(long);
				var dnv = ResultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The long product is formed first, including any wrap, and only then widened to double.
		/// Magnitudes above 9,007,199,254,740,992 can lose their lowest digits in the widening.
		/// </summary>
		internal override void MultiplySByteByLongIntoDouble(sbyte[] col1, long[] col2, double[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.LongValue : default(long);
				var dnv = ResultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The long product converts implicitly to float, which keeps 24 significant bits: a
		/// product of 16,777,217 is stored as 16,777,216.
		/// </summary>
		internal override void MultiplySByteByLongIntoFloat(sbyte[] col1, long[] col2, float[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.LongValue : default(long);
				var dnv = ResultColumn.NullValue.FloatValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The long product is converted to decimal exactly. Any wrap in the long multiply has
		/// already happened by then, so the decimal cannot recover an overflowed product.
		/// </summary>
		internal override void MultiplySByteByLongIntoDecimal(sbyte[] col1, long[] col2, decimal[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.LongValue : default(long);
				var dnv = ResultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// col1 is widened to long and the multiply is done in long. A product past the int
		/// range is kept: 100 * 30,000,000 is stored as 3,000,000,000.
		/// </summary>
		internal override void MultiplySByteByIntIntoLong(sbyte[] col1, int[] col2, long[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.IntValue : default(int);
				var dnv = ResultColumn.NullValue.LongValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					// The (long) cast applies to col1 alone, which makes the multiply happen in
					// long. An int product widened afterwards would already have wrapped.
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (long)col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (long)col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product wraps on overflow.
		/// </summary>
		internal override void MultiplySByteByIntIntoInt(sbyte[] col1, int[] col2, int[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.IntValue : default(int);
				var dnv = ResultColumn.NullValue.IntValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					// The sbyte is promoted to int and the multiply is done in int: 100 *
					// 30,000,000 gives 3,000,000,000, which wraps to -1,294,967,296.
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product is cut to its low 16 bits: 50 * 1,000 gives 50,000, stored as -15,536.
		/// </summary>
		internal override void MultiplySByteByIntIntoShort(sbyte[] col1, int[] col2, short[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.IntValue : default(int);
				var dnv = ResultColumn.NullValue.ShortValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The low 8 bits are kept and read as signed: -3 * 50 gives -150, stored as 106.
		/// </summary>
		internal override void MultiplySByteByIntIntoSByte(sbyte[] col1, int[] col2, sbyte[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.IntValue : default(int);
				var dnv = ResultColumn.NullValue.SByteValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (sbyte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (sbyte)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The low 8 bits are kept and read as unsigned: 3 * 100 gives 300, stored as 44.
		/// </summary>
		internal override void MultiplySByteByIntIntoByte(sbyte[] col1, int[] col2, byte[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.IntValue : default(int);
				var dnv = ResultColumn.NullValue.ByteValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (byte)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (byte)(col1[i] * col2[i]);
			}
		}

		internal override void MultiplySByteByIntIntoChar(sbyte[] col1, int[] col2, char[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.IntValue : default(int);
				var dnv = ResultColumn.NullValue.CharValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (char)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (char)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product is formed first and may wrap; it is then widened exactly to double. So
		/// 100 * 30,000,000 stores -1,294,967,296, not the 3,000,000,000 that the long variant
		/// gives.
		/// </summary>
		internal override void MultiplySByteByIntIntoDouble(sbyte[] col1, int[] col2, double[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.IntValue : default(int);
				var dnv = ResultColumn.NullValue.DoubleValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The int product converts implicitly to float, so products above 16,777,216 in size can
		/// round: 3 * 5,592,407 gives 16,777,221, stored as 16,777,220.
		/// </summary>
		internal override void MultiplySByteByIntIntoFloat(sbyte[] col1, int[] col2, float[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.IntValue : default(int);
				var dnv = ResultColumn.NullValue.FloatValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// As in the double variant, the int multiply may wrap before the exact conversion to
		/// decimal.
		/// </summary>
		internal override void MultiplySByteByIntIntoDecimal(sbyte[] col1, int[] col2, decimal[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.IntValue : default(int);
				var dnv = ResultColumn.NullValue.DecimalValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (decimal)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (decimal)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The sbyte and short both promote to int, and their product is at most 128 * 32,768 =
		/// 4,194,304 in size. The int multiply therefore never overflows, and widening to long is
		/// exact.
		/// </summary>
		internal override void MultiplySByteByShortIntoLong(sbyte[] col1, short[] col2, long[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.ShortValue : default(short);
				var dnv = ResultColumn.NullValue.LongValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = col1[i] * col2[i];
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = col1[i] * col2[i];
			}
		}

		/// <summary>
		/// The (int) cast changes nothing: the multiply is already done in int and, as in the long
		/// variant, cannot overflow.
		/// </summary>
		internal override void MultiplySByteByShortIntoInt(sbyte[] col1, short[] col2, int[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.ShortValue : default(short);
				var dnv = ResultColumn.NullValue.IntValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (int)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (int)(col1[i] * col2[i]);
			}
		}

		/// <summary>
		/// The int product is cut to its low 16 bits: 127 * 300 gives 38,100, stored as -27,436.
		/// </summary>
		internal override void MultiplySByteByShortIntoShort(sbyte[] col1, short[] col2, short[] res, int count)
		{
			if (NullCheck)
			{
				bool u2n1 = Columns[0].AllowNull;
				bool u2n2 = Columns[1].AllowNull;
				var nc1 = u2n1 ? Columns[0].NullValue.SByteValue : default(sbyte);
				var nc2 = u2n2 ? Columns[1].NullValue.ShortValue : default(short);
				var dnv = ResultColumn.NullValue.ShortValue;
				for (int i = 0; i < count && !_RequestedStop; i++)
				{
					if (u2n1 && nc1 == col1[i] || u2n2 && nc2 == col2[i])
						res[i] = dnv;
					else
						res[i] = (short)(col1[i] * col2[i]);
				}
			}
			else
			{
				for (int i = 0; i < count && !_RequestedStop; i++)
					res[i] = (short)(col1[i] * col2[i]);
			}
		}

	}
}
