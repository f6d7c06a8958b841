/*
 * Adds two input columns element by element and stores each sum in a result array. The first
 * column is always sbyte and the second is short, sbyte, byte or char, and the result array's
 * element type decides how the sum is converted. Every overload has the same shape. When akj is
 * true, it reads the null markers of both inputs from f[0] and f[1] and the result marker from
 * g.NullValue, then writes the result marker wherever either input holds its marker; otherwise it
 * adds every pair with no checks. Both loops read akk before each element and stop once it is
 * true. C# promotes both operands to int before adding, so the int sum is exact and only the final
 * conversion can change it.
 */
namespace C1.DataEngine
{
	/// <summary>
	/// The overloads differ only in element types and keep one rule: indices 0 to count-1 of col1,
	/// col2 and res are read or written, so each array must hold at least count elements or
	/// indexing throws IndexOutOfRangeException, and a count of zero or less writes nothing.
	/// </summary>
	internal class AdditionBinary : BinaryArrayOperation
	{
		/// <summary>
		/// An sbyte plus a short gives an int in -32896..32894, and the cast to sbyte keeps only
		/// the low 8 bits in the default unchecked context: 100 + 50 = 150 is stored as -106.
		/// </summary>
		internal override void Apply(sbyte[] col1, short[] col2, sbyte[] res, int count)
		{
			// akj selects the null-aware loop; the plain loop further down runs only when it is
			// false.
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				// When a column disallows nulls its marker falls back to 0, but that 0 is never
				// compared: the AllowNull test short-circuits first, so a real 0 in that column is
				// still added normally.
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				short col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				// Read once before the loop, so every null row written by this call gets the same
				// value.
				sbyte resultNull = ((OperationBase)this).g.NullValue.SByteValue;
				// akk is read before each element; once it is true the loop ends and the remaining
				// res entries keep whatever they held before the call.
				for (int i = 0; i < count && !akk; i++)
				{
					// Either operand matching its column's marker makes the row null. For example,
					// with a col1 marker of -128, col1[i] = -128 and col2[i] = 5 store resultNull
					// rather than a sum of -123.
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
				// Returning here keeps the plain loop below from overwriting the markers just
				// written with raw sums.
				return;
			}
			// No marker checks on this path: a value equal to a column's null marker is added like
			// any other.
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sums outside 0..255 wrap in the default unchecked context: -5 + 3 = -2 is stored as 254,
		/// and 200 + 100 = 300 as 44.
		/// </summary>
		internal override void Apply(sbyte[] col1, short[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				short col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				byte resultNull = ((OperationBase)this).g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					// The null rule is the same as in the sbyte-result overload; only the
					// conversion of the int sum differs.
					res[i] = (byte)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		internal override void Apply(sbyte[] col1, short[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				short col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				char resultNull = ((OperationBase)this).g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (char)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// No cast is written: the int sum widens implicitly and exactly to double, so -128 +
		/// -32768 stores -32896.0.
		/// </summary>
		internal override void Apply(sbyte[] col1, short[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				short col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				double resultNull = ((OperationBase)this).g.NullValue.g;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// float represents every integer up to 2^24 exactly, and the sum's range of -32896..32894
		/// lies far inside that, so the implicit conversion here never rounds.
		/// </summary>
		internal override void Apply(sbyte[] col1, short[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				short col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				float resultNull = ((OperationBase)this).g.NullValue.h;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The addition is still done in int and only its result is converted, exactly, to decimal,
		/// so 127 + 32767 stores 32894m.
		/// </summary>
		internal override void Apply(sbyte[] col1, short[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				short col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.Int16Value : ((short)0);
				decimal resultNull = ((OperationBase)this).g.NullValue.i;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Two sbytes sum to -256..254, which widens to long without loss; -128 + -128 stores -256.
		/// </summary>
		internal override void Apply(sbyte[] col1, sbyte[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				sbyte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.SByteValue : ((sbyte)0);
				long resultNull = ((OperationBase)this).g.NullValue.a;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The int sum is stored as it is, with no conversion; 127 + 127 stores 254.
		/// </summary>
		internal override void Apply(sbyte[] col1, sbyte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				sbyte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.SByteValue : ((sbyte)0);
				int resultNull = ((OperationBase)this).g.NullValue.b;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The cast to short never changes the value, because the -256..254 range of two sbytes
		/// lies inside short's range.
		/// </summary>
		internal override void Apply(sbyte[] col1, sbyte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				sbyte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.SByteValue : ((sbyte)0);
				short resultNull = ((OperationBase)this).g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sums outside -128..127 wrap when unchecked: 127 + 1 = 128 is stored as -128, and -128 +
		/// -1 = -129 as 127.
		/// </summary>
		internal override void Apply(sbyte[] col1, sbyte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				sbyte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.SByteValue : ((sbyte)0);
				sbyte resultNull = ((OperationBase)this).g.NullValue.SByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Only the low 8 bits are kept: -1 + -1 = -2 is stored as 254, while 100 + 100 = 200 fits
		/// unchanged.
		/// </summary>
		internal override void Apply(sbyte[] col1, sbyte[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				sbyte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.SByteValue : ((sbyte)0);
				byte resultNull = ((OperationBase)this).g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (byte)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		internal override void Apply(sbyte[] col1, sbyte[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				sbyte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.SByteValue : ((sbyte)0);
				char resultNull = ((OperationBase)this).g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (char)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The implicit widening to double is exact for the whole -256..254 range, so -3 + 5 stores
		/// 2.0.
		/// </summary>
		internal override void Apply(sbyte[] col1, sbyte[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				sbyte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.SByteValue : ((sbyte)0);
				double resultNull = ((OperationBase)this).g.NullValue.g;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// Every sum of two sbytes is a small integer that float holds exactly, so no rounding
		/// occurs.
		/// </summary>
		internal override void Apply(sbyte[] col1, sbyte[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				sbyte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.SByteValue : ((sbyte)0);
				float resultNull = ((OperationBase)this).g.NullValue.h;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The int sum converts implicitly and exactly to decimal; -100 + -100 stores -200m.
		/// </summary>
		internal override void Apply(sbyte[] col1, sbyte[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				sbyte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.SByteValue : ((sbyte)0);
				decimal resultNull = ((OperationBase)this).g.NullValue.i;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// An sbyte plus a byte gives -128..382 as int, and widening to long keeps it; -100 + 255
		/// stores 155.
		/// </summary>
		internal override void Apply(sbyte[] col1, byte[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				// The byte marker is compared against col2[i] as a byte value, so a col2 entry
				// holding that exact value marks the row null.
				byte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.ByteValue : ((byte)0);
				long resultNull = ((OperationBase)this).g.NullValue.a;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The int sum is stored directly; 127 + 255 stores 382.
		/// </summary>
		internal override void Apply(sbyte[] col1, byte[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				byte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.ByteValue : ((byte)0);
				int resultNull = ((OperationBase)this).g.NullValue.b;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The -128..382 range fits in short, so this cast never changes the value.
		/// </summary>
		internal override void Apply(sbyte[] col1, byte[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				byte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.ByteValue : ((byte)0);
				short resultNull = ((OperationBase)this).g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Sums above 127 wrap when unchecked: 127 + 255 = 382 keeps its low 8 bits and is stored
		/// as 126.
		/// </summary>
		internal override void Apply(sbyte[] col1, byte[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				byte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.ByteValue : ((byte)0);
				sbyte resultNull = ((OperationBase)this).g.NullValue.SByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Wraps at both ends when unchecked: 0 + 255 stores 255, 1 + 255 = 256 stores 0, and -1 +
		/// 0 = -1 stores 255.
		/// </summary>
		internal override void Apply(sbyte[] col1, byte[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				byte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.ByteValue : ((byte)0);
				byte resultNull = ((OperationBase)this).g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (byte)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		internal override void Apply(sbyte[] col1, byte[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				byte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.ByteValue : ((byte)0);
				char resultNull = ((OperationBase)this).g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (char)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)(col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// Widening to double is exact for -128..382; -28 + 200 stores 172.0.
		/// </summary>
		internal override void Apply(sbyte[] col1, byte[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				byte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.ByteValue : ((byte)0);
				double resultNull = ((OperationBase)this).g.NullValue.g;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// float holds every integer in -128..382 exactly, so the implicit conversion never rounds.
		/// </summary>
		internal override void Apply(sbyte[] col1, byte[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				byte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.ByteValue : ((byte)0);
				float resultNull = ((OperationBase)this).g.NullValue.h;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The int sum converts exactly to decimal; 127 + 255 stores 382m.
		/// </summary>
		internal override void Apply(sbyte[] col1, byte[] col2, decimal[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				byte col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.ByteValue : ((byte)0);
				decimal resultNull = ((OperationBase)this).g.NullValue.i;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (col1[i] + col2[i]);
			}
		}

		/// <summary>
		/// The char operand promotes to its code unit 0..65535, so sums range over -128..65662; -1
		/// + 'A' (65) stores 64 as a long.
		/// </summary>
		internal override void Apply(sbyte[] col1, char[] col2, long[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				// '\0' is the fallback marker when f[1] disallows nulls; like the numeric 0
				// fallbacks it is never compared, because AllowNull is tested first.
				char col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.CharValue : '\0';
				long resultNull = ((OperationBase)this).g.NullValue.a;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		internal override void Apply(sbyte[] col1, char[] col2, int[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				char col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.CharValue : '\0';
				int resultNull = ((OperationBase)this).g.NullValue.b;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		internal override void Apply(sbyte[] col1, char[] col2, short[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				char col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.CharValue : '\0';
				short resultNull = ((OperationBase)this).g.NullValue.Int16Value;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (short)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (short)(col1[i] + col2[i]);
			}
		}

		internal override void Apply(sbyte[] col1, char[] col2, sbyte[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				char col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.CharValue : '\0';
				sbyte resultNull = ((OperationBase)this).g.NullValue.SByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (sbyte)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (sbyte)(col1[i] + col2[i]);
			}
		}

		internal override void Apply(sbyte[] col1, char[] col2, byte[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				char col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.CharValue : '\0';
				byte resultNull = ((OperationBase)this).g.NullValue.ByteValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (byte)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (byte)(col1[i] + col2[i]);
			}
		}

		internal override void Apply(sbyte[] col1, char[] col2, char[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				char col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.CharValue : '\0';
				char resultNull = ((OperationBase)this).g.NullValue.CharValue;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = (char)(col1[i] + col2[i]);
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = (char)(col1[i] + col2[i]);
			}
		}

		internal override void Apply(sbyte[] col1, char[] col2, double[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				char col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.CharValue : '\0';
				double resultNull = ((OperationBase)this).g.NullValue.g;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}

		/// <summary>
		/// The largest possible sum, 65662, is far below 2^24, so the implicit float conversion is
		/// exact for every input pair.
		/// </summary>
		internal override void Apply(sbyte[] col1, char[] col2, float[] res, int count)
		{
			if (akj)
			{
				bool col1AllowsNull = ((OperationBase)this).f[0].AllowNull;
				bool col2AllowsNull = ((OperationBase)this).f[1].AllowNull;
				sbyte col1Null = col1AllowsNull ? ((OperationBase)this).f[0].NullValue.SByteValue : ((sbyte)0);
				char col2Null = col2AllowsNull ? ((OperationBase)this).f[1].NullValue.CharValue : '\0';
				float resultNull = ((OperationBase)this).g.NullValue.h;
				for (int i = 0; i < count && !akk; i++)
				{
					if ((col1AllowsNull && col1Null == col1[i]) || (col2AllowsNull && col2Null == col2[i]))
					{
						res[i] = resultNull;
						continue;
					}
					res[i] = col1[i] + col2[i];
				}
				return;
			}
			for (int i = 0; i < count && !akk; i++)
			{
				res[i] = col1[i] + col2[i];
			}
		}
	}
}
