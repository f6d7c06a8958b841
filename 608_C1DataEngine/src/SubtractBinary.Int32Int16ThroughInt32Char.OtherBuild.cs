/*
 * Performs element-wise subtraction of an int column minus a narrower integer or char column,
 * writing into result arrays of several numeric or char types, with one override per pairing of
 * right-hand and result element type. Every override has the same two loops. When akj is true,
 * null markers are read once from f[0], f[1] and g.NullValue, and any row where an input equals
 * its side's marker gets the result marker. Otherwise every row is subtracted with no null test.
 * Each difference is computed in int arithmetic and only then converted to the result element
 * type.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Declares only overrides of BinaryOperation's Subtract. The flags akj and akk and the sources
	/// f and g are shared members that each call reads and never writes.
	/// </summary>
	internal class SubtractBinary : BinaryOperation
	{
		/// <summary>
		/// Writes col1[i] - col2[i] into res as long for each i from 0 to count - 1. col1, col2 and
		/// res must each hold at least count elements, or indexing throws IndexOutOfRangeException.
		/// A count of zero or less writes nothing.
		/// </summary>
		internal override void Subtract(int[] col1, short[] col2, long[] res, int count)
		{
			// akj picks the null-aware loop. When it is false, marker values in col1 or col2 are
			// subtracted like any other number.
			if (akj)
			{
				// AllowNull for each side is read once before the loop, so a change made during
				// the loop is not seen by it.
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				// A side that does not allow null gets a placeholder 0 that is never compared,
				// because the row test checks the nullable flag before the value.
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				short rightNull = (rightNullable ? f[1].NullValue.Int16Value : ((short)0));
				// The long result marker is taken from g.NullValue.a and is read even when neither
				// input is nullable.
				long resultNull = g.NullValue.a;
				// akk is tested before each row, including the first. Once it is true the loop
				// exits, and res from that index on keeps whatever it already held.
				for (int i = 0; i < count && !akk; i++)
				{
					// One matching side is enough. With a left marker of 5, the row (5, 2) stores
					// resultNull instead of 3.
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// col2[i] is promoted to int and the difference is formed in int, then
						// widened to long. The stored value therefore always lies within int
						// range.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				// Fast path: the same subtraction without the two marker comparisons per row.
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Same structure as the long overload, but the int difference is stored as is, with no
		/// conversion on assignment.
		/// </summary>
		internal override void Subtract(int[] col1, short[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				short rightNull = (rightNullable ? f[1].NullValue.Int16Value : ((short)0));
				// The int result marker comes from g.NullValue.Int32Value.
				int resultNull = g.NullValue.Int32Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// In the default unchecked context an int difference past int range wraps
						// rather than throws.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Narrows each int difference to short. The marker is still compared against the full int
		/// in col1[i] before any narrowing happens.
		/// </summary>
		internal override void Subtract(int[] col1, short[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				short rightNull = (rightNullable ? f[1].NullValue.Int16Value : ((short)0));
				short resultNull = g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// The cast keeps the low 16 bits in the default unchecked context. For
						// example, 70000 - 0 stores 4464, which is 70000 - 65536.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrows each difference to sbyte. Values outside -128 to 127 keep only their low 8 bits.
		/// </summary>
		internal override void Subtract(int[] col1, short[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				short rightNull = (rightNullable ? f[1].NullValue.Int16Value : ((short)0));
				sbyte resultNull = g.NullValue.SByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// For example, 200 - 0 is stored as -56, which is 200 - 256.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrows each difference to byte. Negative differences do not clamp to 0.
		/// </summary>
		internal override void Subtract(int[] col1, short[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				short rightNull = (rightNullable ? f[1].NullValue.Int16Value : ((short)0));
				byte resultNull = g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// A negative difference wraps: 3 - 5 = -2 is stored as 254.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Stores each difference as a UTF-16 code unit rather than as a number. The result marker
		/// is read through CharValue.
		/// </summary>
		internal override void Subtract(int[] col1, short[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				short rightNull = (rightNullable ? f[1].NullValue.Int16Value : ((short)0));
				char resultNull = g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Produces double results. The marker for this result type is read from g.NullValue.g.
		/// </summary>
		internal override void Subtract(int[] col1, short[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				short rightNull = (rightNullable ? f[1].NullValue.Int16Value : ((short)0));
				double resultNull = g.NullValue.g;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// Converting an int to double is exact, so every difference is stored
						// without rounding.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Produces float results. The marker for this result type is read from g.NullValue.h.
		/// </summary>
		internal override void Subtract(int[] col1, short[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				short rightNull = (rightNullable ? f[1].NullValue.Int16Value : ((short)0));
				float resultNull = g.NullValue.h;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// float has a 24-bit significand, so large differences can round. For
						// example, 16777217 - 0 stores 16777216.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Produces decimal results. The marker for this result type is read from g.NullValue.i.
		/// </summary>
		internal override void Subtract(int[] col1, short[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				short rightNull = (rightNullable ? f[1].NullValue.Int16Value : ((short)0));
				decimal resultNull = g.NullValue.i;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// The cast only fixes the stored type. The subtraction itself still
						// happens in int, and converting that int to decimal is exact.
						res[i] = (decimal)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Same pattern with an sbyte right operand. A negative right value raises the result: 10 -
		/// (-3) stores 13.
		/// </summary>
		internal override void Subtract(int[] col1, sbyte[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				// The right marker is read through SByteValue. It is compared with col2[i] as an
				// sbyte, so only the exact same sbyte value matches.
				sbyte rightNull = (rightNullable ? f[1].NullValue.SByteValue : ((sbyte)0));
				long resultNull = g.NullValue.a;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// The sbyte operand is sign-extended to int before subtracting, then the
						// int result is widened to long.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Writes the int difference of an int and an sbyte operand. The marker test is unchanged
		/// from the short-operand overloads.
		/// </summary>
		internal override void Subtract(int[] col1, sbyte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				sbyte rightNull = (rightNullable ? f[1].NullValue.SByteValue : ((sbyte)0));
				int resultNull = g.NullValue.Int32Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 100 - (-100) stores 200, because the whole computation stays in int.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Narrows int-minus-sbyte differences to short, keeping the low 16 bits.
		/// </summary>
		internal override void Subtract(int[] col1, sbyte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				sbyte rightNull = (rightNullable ? f[1].NullValue.SByteValue : ((sbyte)0));
				short resultNull = g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 40000 - (-1) = 40001 is stored as -25535 after dropping the high bits.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Both the right operand and the result are sbyte, but the subtraction is still done in
		/// int before narrowing.
		/// </summary>
		internal override void Subtract(int[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				sbyte rightNull = (rightNullable ? f[1].NullValue.SByteValue : ((sbyte)0));
				sbyte resultNull = g.NullValue.SByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 100 - (-100) = 200 does not fit an sbyte and is stored as -56.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrows int-minus-sbyte differences to byte.
		/// </summary>
		internal override void Subtract(int[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				sbyte rightNull = (rightNullable ? f[1].NullValue.SByteValue : ((sbyte)0));
				byte resultNull = g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 0 - 1 = -1 is stored as 255.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Converts int-minus-sbyte differences to char code units.
		/// </summary>
		internal override void Subtract(int[] col1, sbyte[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				sbyte rightNull = (rightNullable ? f[1].NullValue.SByteValue : ((sbyte)0));
				char resultNull = g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 97 - (-1) = 98 is stored as 'b'.
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// int-minus-sbyte differences as double. Every int value converts exactly.
		/// </summary>
		internal override void Subtract(int[] col1, sbyte[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				sbyte rightNull = (rightNullable ? f[1].NullValue.SByteValue : ((sbyte)0));
				double resultNull = g.NullValue.g;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 5 - (-2) stores 7.0.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// int-minus-sbyte differences as float. Magnitudes above 16777216 may lose their lowest
		/// bits.
		/// </summary>
		internal override void Subtract(int[] col1, sbyte[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				sbyte rightNull = (rightNullable ? f[1].NullValue.SByteValue : ((sbyte)0));
				float resultNull = g.NullValue.h;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// The int result converts implicitly to float, so the subtraction itself
						// is still exact.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// int-minus-sbyte differences as decimal. The marker is taken from g.NullValue.i.
		/// </summary>
		internal override void Subtract(int[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				sbyte rightNull = (rightNullable ? f[1].NullValue.SByteValue : ((sbyte)0));
				decimal resultNull = g.NullValue.i;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// The decimal cast is applied after the int subtraction, not to each
						// operand.
						res[i] = (decimal)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Same pattern with an unsigned byte right operand. Subtracting it can only lower col1[i]
		/// or leave it unchanged.
		/// </summary>
		internal override void Subtract(int[] col1, byte[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				// The right marker is read through ByteValue, so it lies between 0 and 255.
				byte rightNull = (rightNullable ? f[1].NullValue.ByteValue : ((byte)0));
				long resultNull = g.NullValue.a;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 10 - 200 = -190 in int, then widened to long.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Writes the int difference of an int and a byte operand, storing it unchanged.
		/// </summary>
		internal override void Subtract(int[] col1, byte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				byte rightNull = (rightNullable ? f[1].NullValue.ByteValue : ((byte)0));
				int resultNull = g.NullValue.Int32Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// The byte operand is zero-extended to int, so 0 - 255 stores -255.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Narrows int-minus-byte differences to short.
		/// </summary>
		internal override void Subtract(int[] col1, byte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				byte rightNull = (rightNullable ? f[1].NullValue.ByteValue : ((byte)0));
				short resultNull = g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 70000 - 0 stores 4464 after keeping the low 16 bits.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrows int-minus-byte differences to sbyte.
		/// </summary>
		internal override void Subtract(int[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				byte rightNull = (rightNullable ? f[1].NullValue.ByteValue : ((byte)0));
				sbyte resultNull = g.NullValue.SByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 0 - 200 = -200 is stored as 56, which is -200 + 256.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Both the right operand and the result are byte, yet the difference is formed in int
		/// first.
		/// </summary>
		internal override void Subtract(int[] col1, byte[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				byte rightNull = (rightNullable ? f[1].NullValue.ByteValue : ((byte)0));
				byte resultNull = g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 3 - 5 = -2 is stored as 254. A right value larger than the left always
						// wraps like this.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Converts int-minus-byte differences to char code units.
		/// </summary>
		internal override void Subtract(int[] col1, byte[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				byte rightNull = (rightNullable ? f[1].NullValue.ByteValue : ((byte)0));
				char resultNull = g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 100 - 35 = 65 is stored as 'A'.
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// int-minus-byte differences as double. The conversion is exact for every int.
		/// </summary>
		internal override void Subtract(int[] col1, byte[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				byte rightNull = (rightNullable ? f[1].NullValue.ByteValue : ((byte)0));
				double resultNull = g.NullValue.g;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 1 - 255 stores -254.0.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// int-minus-byte differences as float. Rounding can appear only for magnitudes past
		/// 16777216.
		/// </summary>
		internal override void Subtract(int[] col1, byte[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				byte rightNull = (rightNullable ? f[1].NullValue.ByteValue : ((byte)0));
				float resultNull = g.NullValue.h;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// The int result converts implicitly to float when assigned.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// int-minus-byte differences as decimal. The marker comes from g.NullValue.i.
		/// </summary>
		internal override void Subtract(int[] col1, byte[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				byte rightNull = (rightNullable ? f[1].NullValue.ByteValue : ((byte)0));
				decimal resultNull = g.NullValue.i;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// The conversion to decimal happens once, on the finished int difference.
						res[i] = (decimal)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (decimal)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Same pattern with a char right operand, which is subtracted by its numeric code value.
		/// </summary>
		internal override void Subtract(int[] col1, char[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				// '\0' is only the unused placeholder for a right side that does not allow null.
				char rightNull = (rightNullable ? f[1].NullValue.CharValue : '\0');
				long resultNull = g.NullValue.a;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 100 - 'A' (code 65) stores 35 as a long.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Writes the int difference of an int and a char operand.
		/// </summary>
		internal override void Subtract(int[] col1, char[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				char rightNull = (rightNullable ? f[1].NullValue.CharValue : '\0');
				int resultNull = g.NullValue.Int32Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// The char is promoted to its code value: 0 - 'A' stores -65.
						res[i] = col1[i] - col2[i];
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = col1[i] - col2[i];
				}
			}
		}

		/// <summary>
		/// Narrows int-minus-char differences to short.
		/// </summary>
		internal override void Subtract(int[] col1, char[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				char rightNull = (rightNullable ? f[1].NullValue.CharValue : '\0');
				short resultNull = g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 70000 - 'A' = 69935 keeps its low 16 bits and is stored as 4399.
						res[i] = (short)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (short)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrows int-minus-char differences to sbyte.
		/// </summary>
		internal override void Subtract(int[] col1, char[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				char rightNull = (rightNullable ? f[1].NullValue.CharValue : '\0');
				sbyte resultNull = g.NullValue.SByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 300 - 'A' = 235 is stored as -21.
						res[i] = (sbyte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (sbyte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// Narrows int-minus-char differences to byte.
		/// </summary>
		internal override void Subtract(int[] col1, char[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				char rightNull = (rightNullable ? f[1].NullValue.CharValue : '\0');
				byte resultNull = g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 321 - 'A' = 256 keeps only its low 8 bits and is stored as 0.
						res[i] = (byte)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					res[i] = (byte)(col1[i] - col2[i]);
				}
			}
		}

		/// <summary>
		/// The right operand, the result and both markers on those sides are all char, while col1
		/// stays int.
		/// </summary>
		internal override void Subtract(int[] col1, char[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool leftNullable = f[0].AllowNull;
				bool rightNullable = f[1].AllowNull;
				int leftNull = (leftNullable ? f[0].NullValue.Int32Value : 0);
				char rightNull = (rightNullable ? f[1].NullValue.CharValue : '\0');
				char resultNull = g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((leftNullable && leftNull == col1[i]) || (rightNullable && rightNull == col2[i]))
					{
						res[i] = resultNull;
					}
					else
					{
						// 97 - 'A' = 32 is stored as the space character.
						res[i] = (char)(col1[i] - col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !akk; i++)
				{
					// Without the null test, a marker value in col1 or col2 is subtracted like any
					// other code value.
					res[i] = (char)(col1[i] - col2[i]);
				}
			}
		}
	}
}
