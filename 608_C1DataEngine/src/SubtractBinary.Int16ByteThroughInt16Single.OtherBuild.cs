/*
 * Subtracts a second column from a first, element by element, and writes each difference into a
 * result array of a chosen type. The first column holds shorts; the second holds bytes, chars,
 * doubles or floats. Each ProcessBlock overload runs one of two loops. When akj is true, it reads
 * null markers from f[0], f[1] and g once, then writes g's marker wherever either operand equals
 * its own column's marker; otherwise it subtracts every row. Both loops test akk before each row
 * and return at once when it is set, so rows from that index on keep whatever res already held.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// Every overload here has the same shape and differs only in operand types and the final cast,
	/// so a change to null handling or to the akk check has to be repeated in each one to keep
	/// results consistent across types.
	/// </summary>
	internal class SubtractBinary : BinaryArrayOperation
	{
		#region - 1)0) -

		/// <summary>
		/// A long result cannot overflow here: a short minus a byte lies between -32768 - 255 =
		/// -33023 and 32767 - 0 = 32767.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, long[] res, int count)
		{
			// akj chooses between a null-aware loop and a plain one; the plain loop subtracts
			// every row even when a value happens to equal a column's marker.
			if (akj)
			{
				// Markers are read once, before the loop. When a column does not allow nulls, its
				// marker falls back to 0, but that value is never compared, because each test
				// below is guarded by its AllowNull flag, so a real 0 stays an ordinary operand.
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				byte null2 = allowNull2 ? f[1].NullValue.ByteValue : (byte)0;
				long nullResult = g.NullValue.a;
				// count, not res.Length, bounds the loop, so count must not exceed the length of
				// any of the three arrays; a count of 0 or less writes nothing.
				for (int i = 0; i < count; i++)
				{
					// akk is read on every pass, so it can stop a block midway; an early return
					// leaves res[i] and every later entry unwritten.
					if (akk)
					{
						return;
					}
					// && binds tighter than ||, so this reads as (allowNull1 && null1 == col1[i])
					// || (allowNull2 && null2 == col2[i]); a marker on either side is enough to
					// make the row null. Both sides are widened to int before comparing.
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						// A null row gets nullResult as is; no subtraction is done for it.
						res[i] = nullResult;
					}
					else
					{
						res[i] = ((long)col1[i]) - ((long)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					// Same arithmetic as the null-aware branch, so both paths give identical
					// values for rows that are not null.
					res[i] = ((long)col1[i]) - ((long)col2[i]);
				}
			}
		}

		/// <summary>
		/// The int difference also fits without overflow; for example, 300 - 45 gives 255 and
		/// -32768 - 255 gives -33023.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				byte null2 = allowNull2 ? f[1].NullValue.ByteValue : (byte)0;
				int nullResult = g.NullValue.b;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = ((int)col1[i]) - ((int)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = ((int)col1[i]) - ((int)col2[i]);
				}
			}
		}

		/// <summary>
		/// The difference is computed in int and then narrowed to short, which in an unchecked
		/// context wraps modulo 65536: -32768 - 1 = -32769 is stored as 32767.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				byte null2 = allowNull2 ? f[1].NullValue.ByteValue : (byte)0;
				short nullResult = g.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (short)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		/// <summary>
		/// Narrowing to sbyte keeps only the low 8 bits: 200 - 10 = 190 is stored as -66, while 100
		/// - 28 = 72 is kept as is.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				byte null2 = allowNull2 ? f[1].NullValue.ByteValue : (byte)0;
				sbyte nullResult = g.NullValue.d;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (sbyte)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		/// <summary>
		/// Negative differences wrap: -5 - 10 = -15 becomes 241 (-15 + 256), while 300 - 200 = 100
		/// is stored unchanged.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				byte null2 = allowNull2 ? f[1].NullValue.ByteValue : (byte)0;
				byte nullResult = g.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (byte)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (byte)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		/// <summary>
		/// The int difference becomes a UTF-16 code unit: 70 - 5 = 65 becomes 'A', and -15 wraps to
		/// 65521.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				byte null2 = allowNull2 ? f[1].NullValue.ByteValue : (byte)0;
				char nullResult = g.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (char)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (char)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		/// <summary>
		/// Each operand is converted to double before subtracting, so every short-minus-byte
		/// difference is exact.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				byte null2 = allowNull2 ? f[1].NullValue.ByteValue : (byte)0;
				double nullResult = g.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = ((double)col1[i]) - ((double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = ((double)col1[i]) - ((double)col2[i]);
				}
			}
		}

		/// <summary>
		/// float holds every integer up to 2^24 exactly, so the short and byte operands and their
		/// difference convert without rounding.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				byte null2 = allowNull2 ? f[1].NullValue.ByteValue : (byte)0;
				float nullResult = g.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = ((float)col1[i]) - ((float)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = ((float)col1[i]) - ((float)col2[i]);
				}
			}
		}

		/// <summary>
		/// The subtraction happens in int and the exact result is then widened to decimal, so 10 -
		/// 255 = -245 becomes -245m.
		/// </summary>
		internal override void ProcessBlock(short[] col1, byte[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				byte null2 = allowNull2 ? f[1].NullValue.ByteValue : (byte)0;
				decimal nullResult = g.NullValue.i;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (decimal)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (decimal)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		#endregion

		#region - 1)1) -

		/// <summary>
		/// col2 now holds chars, widened by their UTF-16 code unit value (0 to 65535), so the long
		/// result spans -32768 - 65535 = -98303 up to 32767.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				// '\0' plays the same role as the 0 fallback for col1: it is never compared unless
				// allowNull2 is true.
				char null2 = allowNull2 ? f[1].NullValue.CharValue : (char)'\0';
				long nullResult = g.NullValue.a;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					// A char marker is compared by code unit value after widening to int; for
					// example, a marker of 'A' matches exactly the rows holding code unit 65.
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = ((long)col1[i]) - ((long)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = ((long)col1[i]) - ((long)col2[i]);
				}
			}
		}

		/// <summary>
		/// The int subtraction cannot overflow: its smallest value is -32768 - 65535 = -98303.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				char null2 = allowNull2 ? f[1].NullValue.CharValue : (char)'\0';
				int nullResult = g.NullValue.b;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = ((int)col1[i]) - ((int)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = ((int)col1[i]) - ((int)col2[i]);
				}
			}
		}

		/// <summary>
		/// A char operand can push the int difference out of short range before narrowing: 0 -
		/// 65535 = -65535 is stored as 1 in an unchecked context.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				char null2 = allowNull2 ? f[1].NullValue.CharValue : (char)'\0';
				short nullResult = g.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (short)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		/// <summary>
		/// 100 - 'A' (65) gives 35, kept as is; 0 - 200 = -200 does not fit an sbyte and wraps to
		/// 56.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				char null2 = allowNull2 ? f[1].NullValue.CharValue : (char)'\0';
				sbyte nullResult = g.NullValue.d;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (sbyte)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		/// <summary>
		/// Only the low 8 bits survive: 300 - 'a' (97) gives 203, and 0 - 97 = -97 becomes 159.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				char null2 = allowNull2 ? f[1].NullValue.CharValue : (char)'\0';
				byte nullResult = g.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (byte)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (byte)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		/// <summary>
		/// With a char result, the difference is taken as a code unit: 0 - 'A' (65) gives -65,
		/// stored as 65471.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				char null2 = allowNull2 ? f[1].NullValue.CharValue : (char)'\0';
				char nullResult = g.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (char)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (char)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		/// <summary>
		/// Both operands become double, so differences down to -98303 are exact.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				char null2 = allowNull2 ? f[1].NullValue.CharValue : (char)'\0';
				double nullResult = g.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = ((double)col1[i]) - ((double)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = ((double)col1[i]) - ((double)col2[i]);
				}
			}
		}

		/// <summary>
		/// All differences here lie well within ±2^24 and convert to float without rounding.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				char null2 = allowNull2 ? f[1].NullValue.CharValue : (char)'\0';
				float nullResult = g.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = ((float)col1[i]) - ((float)col2[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = ((float)col1[i]) - ((float)col2[i]);
				}
			}
		}

		/// <summary>
		/// The int difference converts to decimal exactly; 100 - 'd' (100) gives 0m.
		/// </summary>
		internal override void ProcessBlock(short[] col1, char[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				char null2 = allowNull2 ? f[1].NullValue.CharValue : (char)'\0';
				decimal nullResult = g.NullValue.i;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((int)null2) == ((int)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (decimal)(((int)col1[i]) - ((int)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (decimal)(((int)col1[i]) - ((int)col2[i]));
				}
			}
		}

		#endregion

		#region - 1)2) -

		/// <summary>
		/// Here the arithmetic is done in double. Within long's range, the cast then truncates
		/// toward zero: 5 - 2.7 = 2.3 stores 2, and 5 - 7.5 = -2.5 stores -2.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				// The 0 fallback for the double marker is never compared unless allowNull2 is
				// true.
				double null2 = allowNull2 ? f[1].NullValue.DoubleValue : 0;
				long nullResult = g.NullValue.a;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					// The double marker must equal col2[i] exactly; a value that differs only in
					// its last bit counts as an ordinary operand.
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((double)null2) == ((double)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (long)(((int)col1[i]) - ((double)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (long)(((int)col1[i]) - ((double)col2[i]));
				}
			}
		}

		/// <summary>
		/// For in-range values, the cast to int truncates toward zero: 10 - 0.9 = 9.1 gives 9, and
		/// 0 - 0.9 = -0.9 gives 0, so small negative differences collapse to 0.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				double null2 = allowNull2 ? f[1].NullValue.DoubleValue : 0;
				int nullResult = g.NullValue.b;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((double)null2) == ((double)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (int)(((int)col1[i]) - ((double)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (int)(((int)col1[i]) - ((double)col2[i]));
				}
			}
		}

		/// <summary>
		/// The double difference is cast straight to short, so 100 - 0.5 = 99.5 stores 99.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				double null2 = allowNull2 ? f[1].NullValue.DoubleValue : 0;
				short nullResult = g.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((double)null2) == ((double)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)(((int)col1[i]) - ((double)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (short)(((int)col1[i]) - ((double)col2[i]));
				}
			}
		}

		/// <summary>
		/// The double difference is cast straight to sbyte, so 10 - 3.75 = 6.25 stores 6.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				double null2 = allowNull2 ? f[1].NullValue.DoubleValue : 0;
				sbyte nullResult = g.NullValue.d;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((double)null2) == ((double)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)(((int)col1[i]) - ((double)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (sbyte)(((int)col1[i]) - ((double)col2[i]));
				}
			}
		}

		/// <summary>
		/// In-range differences truncate toward zero, so 255 - 0.2 = 254.8 stores 254.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				double null2 = allowNull2 ? f[1].NullValue.DoubleValue : 0;
				byte nullResult = g.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((double)null2) == ((double)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (byte)(((int)col1[i]) - ((double)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (byte)(((int)col1[i]) - ((double)col2[i]));
				}
			}
		}

		/// <summary>
		/// A double difference such as 70 - 4.6 = 65.4 is truncated to code unit 65, 'A'.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				double null2 = allowNull2 ? f[1].NullValue.DoubleValue : 0;
				char nullResult = g.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((double)null2) == ((double)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (char)(((int)col1[i]) - ((double)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (char)(((int)col1[i]) - ((double)col2[i]));
				}
			}
		}

		/// <summary>
		/// The short operand is widened to int and then to double inside the subtraction, so the
		/// outer cast changes nothing; 1 - 0.25 stores 0.75.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				double null2 = allowNull2 ? f[1].NullValue.DoubleValue : 0;
				double nullResult = g.NullValue.DoubleValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((double)null2) == ((double)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (double)(((int)col1[i]) - ((double)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (double)(((int)col1[i]) - ((double)col2[i]));
				}
			}
		}

		/// <summary>
		/// The difference is computed in double and only then rounded to float, so 1 - 0.1 is
		/// rounded once, at the final cast.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				double null2 = allowNull2 ? f[1].NullValue.DoubleValue : 0;
				float nullResult = g.NullValue.SingleValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((double)null2) == ((double)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (float)(((int)col1[i]) - ((double)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (float)(((int)col1[i]) - ((double)col2[i]));
				}
			}
		}

		/// <summary>
		/// The double difference is converted to decimal; a NaN or infinite difference, or one
		/// beyond decimal's range, makes this conversion throw OverflowException.
		/// </summary>
		internal override void ProcessBlock(short[] col1, double[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				double null2 = allowNull2 ? f[1].NullValue.DoubleValue : 0;
				decimal nullResult = g.NullValue.i;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((double)null2) == ((double)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (decimal)(((int)col1[i]) - ((double)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (decimal)(((int)col1[i]) - ((double)col2[i]));
				}
			}
		}

		#endregion

		#region - 1)3) -

		/// <summary>
		/// Here the subtraction runs in float: the int operand is converted to float, and the
		/// result is truncated toward zero by the cast, so 3 - 0.5f = 2.5f stores 2.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				// The 0 fallback for the float marker is never compared unless allowNull2 is true.
				float null2 = allowNull2 ? f[1].NullValue.SingleValue : 0;
				long nullResult = g.NullValue.a;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					// The float marker is compared in float and must match exactly.
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((float)null2) == ((float)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (long)(((int)col1[i]) - ((float)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (long)(((int)col1[i]) - ((float)col2[i]));
				}
			}
		}

		/// <summary>
		/// Subtracting a float promotes the int to float; short values convert exactly, and 7 -
		/// 7.5f = -0.5f truncates to 0.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				float null2 = allowNull2 ? f[1].NullValue.SingleValue : 0;
				int nullResult = g.NullValue.b;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((float)null2) == ((float)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (int)(((int)col1[i]) - ((float)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (int)(((int)col1[i]) - ((float)col2[i]));
				}
			}
		}

		/// <summary>
		/// The float difference is truncated when narrowed, so 1000 - 0.25f = 999.75f stores 999.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				float null2 = allowNull2 ? f[1].NullValue.SingleValue : 0;
				short nullResult = g.NullValue.Int16Value;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((float)null2) == ((float)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (short)(((int)col1[i]) - ((float)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (short)(((int)col1[i]) - ((float)col2[i]));
				}
			}
		}

		/// <summary>
		/// Truncation goes toward zero for negatives too: -3 - 1.5f = -4.5f stores -4.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				float null2 = allowNull2 ? f[1].NullValue.SingleValue : 0;
				sbyte nullResult = g.NullValue.d;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((float)null2) == ((float)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (sbyte)(((int)col1[i]) - ((float)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (sbyte)(((int)col1[i]) - ((float)col2[i]));
				}
			}
		}

		/// <summary>
		/// For in-range differences, the byte cast drops the fraction, so 12 - 2.5f = 9.5f stores
		/// 9.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				float null2 = allowNull2 ? f[1].NullValue.SingleValue : 0;
				byte nullResult = g.NullValue.ByteValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((float)null2) == ((float)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (byte)(((int)col1[i]) - ((float)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (byte)(((int)col1[i]) - ((float)col2[i]));
				}
			}
		}

		/// <summary>
		/// The float difference becomes a code unit, so 100 - 2.5f = 97.5f stores 97, 'a'.
		/// </summary>
		internal override void ProcessBlock(short[] col1, float[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool allowNull1 = f[0].AllowNull;
				bool allowNull2 = f[1].AllowNull;
				short null1 = allowNull1 ? f[0].NullValue.Int16Value : (short)0;
				float null2 = allowNull2 ? f[1].NullValue.SingleValue : 0;
				char nullResult = g.NullValue.CharValue;
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					if ((allowNull1 && (((int)null1) == ((int)col1[i]))) || allowNull2 && (((float)null2) == ((float)col2[i])))
					{
						res[i] = nullResult;
					}
					else
					{
						res[i] = (char)(((int)col1[i]) - ((float)col2[i]));
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (akk)
					{
						return;
					}
					res[i] = (char)(((int)col1[i]) - ((float)col2[i]));
				}
			}
		}

		#endregion
	}
}
